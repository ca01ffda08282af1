// The start: a short example that plays the PLC IDE's part (the host cannot be had here). It
// sets up the stand-in host in stubs/, builds a device with a data recording group, and shows
// the plug-in's editor pages in a window.
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using _3S.CoDeSys.Core;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.Core.Online;
using _3S.CoDeSys.Core.Printing;
using _3S.CoDeSys.Core.Views;
using _3S.CoDeSys.DeviceEditor;
using _3S.CoDeSys.DeviceObject;
using _3S.CoDeSys.NavigatorControl;
using BriraLia.DraleTia;

namespace Example
{
    /// <summary>
    /// Main wires the host services first, then builds a device and its group connector, creates
    /// the editor through the factory, and finally shows each editor page as a tab; the window's
    /// Print, Login and Logout menu items drive the editor and the online manager.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            var objectMgr = new ObjectManager();
            var onlineMgr = new OnlineManager();
            var engineFrame = new EngineFrame();
            // The online view is registered under this view type Guid, and EngineFrame.GetViews
            // returns only views whose key equals the Guid asked for. Its AllSVNodes lists
            // whatever onlineMgr has logged in, so the Login and Logout menu items change what it
            // reports.
            engineFrame.AddView(new Guid("d9b2b2cc-ea99-4c3b-aa42-1e5c49e65b84"), new OnlineView(onlineMgr));
            SystemInstances.Engine = new Engine(engineFrame);
            SystemInstances.ObjectMgr = objectMgr;
            SystemInstances.OnlineMgr = onlineMgr;

            // Creating the Connector adds it to device.Connectors, which is where
            // ConnectorEditorFrame later looks up connector id 1.
            var device = new DeviceObject(5000);
            var connector = new Connector(device, 1, 40104);
            // The arguments are id, name, data type, value, default, description, then the
            // enumeration's names. Value "1" is an index into those names and so means Medium;
            // default "0" means Fast.
            connector.Parameters.Add(new Parameter(192000, "Scan class", "SCAN_CLASS", "1", "0", "Scan class of the group", "Fast", "Medium", "Slow"));
            // A WSTRING value carries its double quotes as part of the literal, the way the group
            // name is stored after an edit.
            connector.Parameters.Add(new Parameter(207000, "Group name", "WSTRING", "\"Group1\"", "\"\"", "Name of the group, at most 20 characters"));
            connector.Parameters.Add(new Parameter(200000, "Priority", "USINT", "5", "5", "Recording priority"));
            connector.Parameters.Add(new Parameter(201000, "Buffer size", "UINT", "1000", "1000", "Samples held in the buffer"));
            connector.Parameters.Add(new Parameter(202000, "Deadband", "REAL", "0.5", "0", "Smallest change recorded"));
            connector.Parameters.Add(new Parameter(203000, "Interval", "TIME", "t#1s", "t#1s", "Recording interval"));

            var factory = new EditorFactory();
            // A negative match is taken to mean that no editor handles this device and connector.
            if (factory.GetMatch(device, connector) < 0)
            {
                MessageBox.Show("No editor for this device.");
                return;
            }

            // A null parameter filter is passed, so no parameter is hidden through a
            // HideParameterDelegate.
            var editor = factory.Create(device, connector, null);
            editor.ConnectorEditorFrame = new ConnectorEditorFrame(device);
            // The frame resolves this id against device.Connectors, so it must equal the id given
            // to the connector above (1).
            editor.ConnectorId = connector.ConnectorId;
            editor.Reload();

            Application.EnableVisualStyles();
            var form = new Form { Text = "Device editor", Size = new Size(900, 400) };
            var tabs = new TabControl { Dock = DockStyle.Fill };
            // Each page becomes a tab titled with its PageName, and its control is docked to fill
            // the tab.
            foreach (var page in editor.Pages)
            {
                var tab = new TabPage(page.PageName);
                page.Control.Dock = DockStyle.Fill;
                tab.Controls.Add(page.Control);
                tabs.TabPages.Add(tab);
            }

            var menu = new MenuStrip();
            menu.Items.Add("Print", null, (sender, e) => Print(editor, form));
            // Login adds the device to onlineMgr and raises AfterDeviceLogin; from then on,
            // GetOnlineDevice for the device's MetaObject Guid reports IsConnected as true until
            // Logout removes it.
            menu.Items.Add("Login", null, (sender, e) => onlineMgr.Login(device));
            menu.Items.Add("Logout", null, (sender, e) => onlineMgr.Logout(device));
            // The tabs are added before the menu. WinForms docks the last-added control first, so
            // the menu strip takes the top edge and the filled tabs get only the space left below
            // it.
            form.Controls.Add(tabs);
            form.Controls.Add(menu);
            form.MainMenuStrip = menu;
            form.FormClosed += (sender, e) =>
            {
                // Project closing is raised to its subscribers while the editor still exists; the
                // editor is disposed only afterwards.
                objectMgr.CloseProject();
                ((IDisposable)editor).Dispose();
            };
            // Application.Run blocks until the form is closed.
            Application.Run(form);
        }

        /// <summary>
        /// Prints every page onto an A4 sized image at 150 dpi and saves it as a PNG file.
        /// </summary>
        private static void Print(IConnectorEditor editor, Form form)
        {
            // The same temp file name is used on every print, so each print overwrites the one
            // before.
            var path = Path.Combine(Path.GetTempPath(), "device-editor-print.png");
            using (var image = new Bitmap(1240, 1754))
            using (var graphics = Graphics.FromImage(image))
            {
                graphics.Clear(Color.White);
                // The margins are 60 pixels on each side, 0.4 inch at 150 dpi: 60 + 1120 + 60 =
                // 1240 wide and 60 + 1634 + 60 = 1754 high.
                var context = new PrintContext(graphics, new Rectangle(60, 60, 1120, 1634));
                // Only pages that implement IPrintableEx are printed; any other page is skipped.
                foreach (var page in editor.Pages.OfType<IPrintableEx>())
                {
                    int consumedHeight;
                    page.CreatePrintPainter(0, 0).PrintPage(context, out consumedHeight);
                }

                // Save with only a path writes a bitmap created in memory as PNG.
                image.Save(path);
            }

            MessageBox.Show(form, "Printed to " + path, "Print");
        }
    }
}
