/*
 * Checks three things the editor plug-in must do. The factory offers the editor only for the right
 * device and connector. The page shows one grid row per connector parameter. The page prints
 * title, headers and parameters, splitting them over pages. The last two tests use Host, which
 * sets up the shared managers and the six-parameter connector.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using _3S.CoDeSys.Core.Printing;
using _3S.CoDeSys.DeviceObject;
using Xunit;

namespace BriraLia.DraleTia.Tests
{
    public class EditorTests
    {
        [Fact]
        public void FactoryOffersTheEditorOnlyForARecordingGroupOfDeviceType5000()
        {
            var factory = new EditorFactory();
            var device = new DeviceObject(5000);
            var otherDevice = new DeviceObject(4999);
            // Device 5000 with a connector whose third argument is 40104 is the only pairing that
            // scores 100; changing either the connector argument (40103) or the device type (4999)
            // gives -1, so both must match.
            var group = new Connector(device, 1, 40104);
            var otherConnector = new Connector(device, 2, 40103);
            var otherDevicesGroup = new Connector(otherDevice, 1, 40104);

            Assert.Equal(100, factory.GetMatch(device, group));
            Assert.Equal(-1, factory.GetMatch(device, otherConnector));
            Assert.Equal(-1, factory.GetMatch(otherDevice, otherDevicesGroup));
            // Create accepts null as its third argument, which Host also relies on.
            Assert.NotNull(factory.Create(device, group, null));
        }

        [Fact]
        public void PageShowsOneRowForEachParameter()
        {
            using (var host = new Host())
            {
                // No page exists until Reload, and a second Reload must not add a second page,
                // since Single throws on more than one.
                Assert.Empty(host.Editor.Pages);
                host.Editor.Reload();
                host.Editor.Reload();

                Assert.Equal("Data Recording Group", host.Editor.Pages.Single().PageName);
                Assert.Equal(
                    new[] { "Parameter", "Type", "Value", "Default Value", "Description" },
                    host.Grid.Columns.Cast<DataGridViewColumn>().Select(column => column.HeaderText));
                // Six rows, one per parameter Host adds, in the order they were added.
                Assert.Equal(6, host.Grid.Rows.Count);
                // The stored value "1" shows as Medium, the second of the names Fast, Medium,
                // Slow, while the default "0" is shown as the raw text.
                Assert.Equal(
                    new object[] { "Scan class", "SCAN_CLASS", "Medium", "0", "Scan class" },
                    host.Grid.Rows[0].Cells.Cast<DataGridViewCell>().Select(cell => cell.Value));
                // String values and defaults keep their quotes in the grid.
                Assert.Equal(
                    new object[] { "Group name", "WSTRING", "\"Group1\"", "\"\"", "Group name" },
                    host.Grid.Rows[1].Cells.Cast<DataGridViewCell>().Select(cell => cell.Value));
            }
        }

        [Fact]
        public void PrintingDrawsTitleHeadersAndOneLineForEachParameter()
        {
            using (var host = new Host())
            using (var image = new Bitmap(1240, 600))
            using (var graphics = Graphics.FromImage(image))
            {
                host.Editor.Reload();
                graphics.Clear(Color.White);
                var painter = ((IPrintableEx)host.Editor.Pages.Single()).CreatePrintPainter(0, 0);

                int consumedHeight;
                // False means everything fit on this page; consumedHeight reports how much of the
                // page was used.
                Assert.False(painter.PrintPage(new PrintContext(graphics, new Rectangle(0, 0, 1240, 600)), out consumedHeight));

                // Title, headers and six parameters: eight lines of equal height, each with ink.
                var lineHeight = consumedHeight / 8;
                // Checks that the height splits evenly into eight lines, since the integer
                // division above would otherwise hide a remainder.
                Assert.Equal(8 * lineHeight, consumedHeight);
                // The ninth band lies below the printed area and must stay blank, proving nothing
                // is drawn past the consumed height.
                for (int line = 0; line < 9; line++)
                {
                    // A band counts as inked when any pixel in it is darker than half brightness
                    // against the white background.
                    var inked = Enumerable.Range(line * lineHeight, lineHeight).Any(
                        y => Enumerable.Range(0, image.Width).Any(x => image.GetPixel(x, y).GetBrightness() < 0.5));
                    Assert.Equal(line < 8, inked);
                }

                // A page five lines tall takes the title, the headers and three parameters; the
                // other three follow on a second page.
                var shortPage = new PrintContext(graphics, new Rectangle(0, 0, 1240, 5 * lineHeight));
                // A fresh painter starts again from the title, because a painter keeps its
                // position between PrintPage calls.
                painter = ((IPrintableEx)host.Editor.Pages.Single()).CreatePrintPainter(0, 0);
                // True means more remains after this page: here the title, headers and three
                // parameters fill all five lines.
                Assert.True(painter.PrintPage(shortPage, out consumedHeight));
                Assert.Equal(5 * lineHeight, consumedHeight);
                Assert.False(painter.PrintPage(shortPage, out consumedHeight));
                // The last page also uses five lines, although only three parameters remain, so
                // two more lines are printed alongside them.
                Assert.Equal(5 * lineHeight, consumedHeight);
            }
        }
    }
}
