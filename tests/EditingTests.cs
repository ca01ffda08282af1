/*
 * Drives the recording group page the way a user does and checks each result in two places: the
 * connector parameter and the grid cell. Every test builds its own Host and disposes of it
 * afterwards. Grid rows 0 to 5 are checked against parameter ids 192000, 207000, 200000, 201000,
 * 202000 and 203000. The last test calls RecordingGroupMgr.IsValidIECTime directly on a table of
 * literals.
 */
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using BriraLia.BriraLiaRecordingPoint;
using Xunit;

namespace BriraLia.DraleTia.Tests
{
    public class EditingTests
    {
        /// <summary>
        /// Index of the Value column; Edit moves to column 0 to leave a cell.
        /// </summary>
        private const int ValueColumn = 2;

        /// <summary>
        /// Edits a Value cell as a user does: the grid begins editing, the editing control pushes
        /// its value as the panel does when it loses focus, and the user moves to another cell.
        /// </summary>
        private static void Edit(Host host, int row, string text)
        {
            host.Grid.CurrentCell = host.Grid[ValueColumn, row];
            // The cast expects editing to have started as soon as the Value cell became current.
            var control = (TextEntryCellEditControl)host.Grid.EditingControl;
            control.Value = text;
            // Marking the control as changed is what makes the grid take its value when editing
            // ends. TextEntryCell.ParseFormattedValue only returns the cell's current value, so
            // without this flag nothing new would arrive.
            control.EditingControlValueChanged = true;
            // Moving to another cell in the same row ends the edit and commits it.
            host.Grid.CurrentCell = host.Grid[0, row];
            // Lets queued window messages run before the test reads any values.
            Application.DoEvents();
        }

        [Fact]
        public void EditedValuesAreStoredInTheConnectorAndShownInTheGrid()
        {
            using (var host = new Host())
            {
                host.Show();
                // Row 2 is the USINT priority (200000) and row 3 the UINT buffer size (201000).
                Edit(host, 2, "42");
                Edit(host, 3, "7");
                Assert.Equal("42", host.ParameterValue(200000));
                Assert.Equal("42", host.Grid[ValueColumn, 2].Value);
                Assert.Equal("7", host.ParameterValue(201000));
            }
        }

        [Fact]
        public void GroupNameIsQuotedAndCutTo20Characters()
        {
            using (var host = new Host())
            {
                host.Show();
                Edit(host, 1, "A very long group name here");
                // The 27-character input is cut to its first 20 characters, "A very long group
                // na", and then wrapped in double quotes, 22 characters in all.
                Assert.Equal("\"A very long group na\"", host.ParameterValue(207000));
                Assert.Equal("\"A very long group na\"", host.Grid[ValueColumn, 1].Value);
            }
        }

        [Fact]
        public void NumbersThatDoNotParseRevert()
        {
            using (var host = new Host())
            {
                host.Show();
                // "x12" is not a USINT and "abc" is not a REAL, so both keep 5 and 0.5, and the
                // grid shows the reverted 0.5.
                Edit(host, 2, "x12");
                Edit(host, 4, "abc");
                Assert.Equal("5", host.ParameterValue(200000));
                Assert.Equal("0.5", host.ParameterValue(202000));
                Assert.Equal("0.5", host.Grid[ValueColumn, 4].Value);

                // A decimal comma is no REAL literal, whatever the machine's culture.
                var culture = Thread.CurrentThread.CurrentCulture;
                // de-DE uses a comma as its decimal separator; the culture is restored in finally
                // so the thread's later code is unaffected.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                try
                {
                    Edit(host, 4, "0,7");
                }
                finally
                {
                    Thread.CurrentThread.CurrentCulture = culture;
                }

                Assert.Equal("0.5", host.ParameterValue(202000));
            }
        }

        [Fact]
        public void TimeNeedsThePrefixAndAValidLiteral()
        {
            using (var host = new Host())
            {
                host.Show();
                // Without the t# prefix the regex fails. "t#5s3m" matches the regex, but s (index
                // 3) comes before m (index 2), so the falling-order check rejects it.
                Edit(host, 5, "2m30s");
                Assert.Equal("t#1s", host.ParameterValue(203000));
                Edit(host, 5, "t#5s3m");
                Assert.Equal("t#1s", host.ParameterValue(203000));
                // m (index 2) then s (index 3) rise in the unit table, so the literal is stored.
                Edit(host, 5, "t#2m30s");
                Assert.Equal("t#2m30s", host.ParameterValue(203000));
            }
        }

        [Fact]
        public void ScanClassNameIsStoredAsItsIndex()
        {
            using (var host = new Host())
            {
                host.Show();
                // Slow is the third name after Fast and Medium, so its index "2" is stored while
                // the grid shows the name.
                Edit(host, 0, "Slow");
                Assert.Equal("2", host.ParameterValue(192000));
                Assert.Equal("Slow", host.Grid[ValueColumn, 0].Value);
            }

            using (var host = new Host())
            {
                // An index with no name leaves the cell empty; a name chosen then is still stored.
                host.Connector.Parameters[0].Value = "7";
                host.Show();
                Edit(host, 0, "Fast");
                Assert.Equal("0", host.ParameterValue(192000));
            }
        }

        /// <summary>
        /// "t#2d_3h" passes because an underscore may stand before a digit. "t#1h_" fails because
        /// none follows it. A sign is allowed only right after the prefix, and "t#" alone lacks a
        /// number-unit pair.
        /// </summary>
        [Theory]
        [InlineData("t#1h2m3s4ms", true)]
        [InlineData("t#1.5s", true)]
        [InlineData("t#100ms", true)]
        [InlineData("t#2d_3h", true)]
        [InlineData("t#-5s", true)]
        [InlineData("t#", false)]
        [InlineData("t#5x", false)]
        [InlineData("t#5s3m", false)]
        [InlineData("t#1h-2m", false)]
        [InlineData("t#1.5m3s", false)]
        [InlineData("t#1h_", false)]
        public void IecTimeLiterals(string text, bool valid)
        {
            using (var host = new Host())
            {
                // IsValidIECTime uses only the static regex and unit table, but the constructor
                // still needs the editor's frame and connector id to read a connector.
                var recordingGroupMgr = new RecordingGroupMgr(host.Editor.ConnectorEditorFrame, host.Editor.ConnectorId);
                Assert.Equal(valid, recordingGroupMgr.IsValidIECTime(text));
            }
        }
    }
}
