/*
 * Builds the environment the editor runs in and joins the editor to it. It puts an engine with an
 * online view, an object manager and an online manager into the static SystemInstances. It builds
 * a device of type 5000 and a connector with six parameters. It then creates the editor through
 * the factory and gives it its frame and connector id. Every Host overwrites those static fields,
 * so only one Host can be live at a time. Tests call Show when they need the page loaded in a
 * window, and Dispose closes the window and the editor.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using _3S.CoDeSys.Core;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.Core.Online;
using _3S.CoDeSys.Core.Views;
using _3S.CoDeSys.DeviceEditor;
using _3S.CoDeSys.DeviceObject;
using _3S.CoDeSys.NavigatorControl;

// Windows Forms under Mono wants one thread at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace BriraLia.DraleTia.Tests
{
    /// <summary>
    /// Plays the host with the stand-in in stubs/: a device of type 5000 with a recording group
    /// connector, joined to the plug-in's editor as the host joins it.
    /// </summary>
    internal sealed class Host : IDisposable
    {
        public readonly ObjectManager ObjectMgr = new ObjectManager();
        public readonly OnlineManager OnlineMgr = new OnlineManager();
        public readonly DeviceObject Device = new DeviceObject(5000);
        public readonly Connector Connector;
        public readonly IConnectorEditor Editor;
        public Form Form;

        public Host()
        {
            var engineFrame = new EngineFrame();
            // The online view is registered on the frame before the Engine is built from it.
            engineFrame.AddView(new Guid("d9b2b2cc-ea99-4c3b-aa42-1e5c49e65b84"), new OnlineView(this.OnlineMgr));
            SystemInstances.Engine = new Engine(engineFrame);
            SystemInstances.ObjectMgr = this.ObjectMgr;
            SystemInstances.OnlineMgr = this.OnlineMgr;

            this.Connector = new Connector(this.Device, 3, 40104);
            // Arguments run id, name, type, value, default value, description, then any names for
            // the values, matching the grid columns the tests expect.
            this.Connector.Parameters.Add(new Parameter(192000, "Scan class", "SCAN_CLASS", "1", "0", "Scan class", "Fast", "Medium", "Slow"));
            this.Connector.Parameters.Add(new Parameter(207000, "Group name", "WSTRING", "\"Group1\"", "\"\"", "Group name"));
            this.Connector.Parameters.Add(new Parameter(200000, "Priority", "USINT", "5", "5", "Priority"));
            this.Connector.Parameters.Add(new Parameter(201000, "Buffer size", "UINT", "1000", "1000", "Buffer size"));
            this.Connector.Parameters.Add(new Parameter(202000, "Deadband", "REAL", "0.5", "0", "Deadband"));
            this.Connector.Parameters.Add(new Parameter(203000, "Interval", "TIME", "t#1s", "t#1s", "Interval"));

            // The frame and connector id are given to the editor only after Create, as properties.
            this.Editor = new EditorFactory().Create(this.Device, this.Connector, null);
            this.Editor.ConnectorEditorFrame = new ConnectorEditorFrame(this.Device);
            this.Editor.ConnectorId = this.Connector.ConnectorId;
        }

        public Control Page
        {
            // Throws unless Reload has produced exactly one page.
            get { return this.Editor.Pages.Single().Control; }
        }

        public DataGridView Grid
        {
            // Only the page's direct child controls are searched, and there must be exactly one
            // grid among them.
            get { return this.Page.Controls.OfType<DataGridView>().Single(); }
        }

        public string ParameterValue(long id)
        {
            // Throws if no parameter, or more than one, has this id.
            return this.Connector.Parameters.Single(parameter => parameter.Id == id).Value;
        }

        /// <summary>
        /// Reloads the editor and shows its page in a window, so that the page loads.
        /// </summary>
        public void Show()
        {
            this.Editor.Reload();
            this.Form = new Form();
            this.Page.Dock = DockStyle.Fill;
            this.Form.Controls.Add(this.Page);
            this.Form.Show();
            // Processes pending window messages so the shown page handles its load before the test
            // continues.
            Application.DoEvents();
        }

        public void Dispose()
        {
            // Form is set only by Show, so hosts that were never shown have nothing to close here.
            if (this.Form != null)
            {
                this.Form.Dispose();
            }

            ((IDisposable)this.Editor).Dispose();
        }
    }
}
