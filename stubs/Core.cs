// Stand-in for the PLC IDE's SDK (the host cannot be had here): the core types that the
// plug-in calls, and plain working objects that play the host's part in the example and tests.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.Core.Online;
using _3S.CoDeSys.Core.Printing;
using _3S.CoDeSys.Core.Views;
using _3S.CoDeSys.DeviceObject;

namespace _3S.CoDeSys.Core
{
    /// <summary>
    /// The host's services; whoever plays the host sets them.
    /// </summary>
    public static class SystemInstances
    {
        public static IEngine Engine { get; set; }

        public static IObjectManager ObjectMgr { get; set; }

        public static IOnlineManager OnlineMgr { get; set; }
    }

    public interface IEngine
    {
        IEngineFrame Frame { get; }
    }

    public class Engine : IEngine
    {
        public Engine(IEngineFrame frame)
        {
            this.Frame = frame;
        }

        public IEngineFrame Frame { get; private set; }
    }
}

namespace _3S.CoDeSys.Core.Components
{
    /// <summary>
    /// Identifies a component to the host.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TypeGuidAttribute : Attribute
    {
        public TypeGuidAttribute(string guid)
        {
        }
    }
}

namespace _3S.CoDeSys.Core.Objects
{
    public class ProjectClosingEventArgs : EventArgs
    {
    }

    public interface IMetaObject
    {
        Guid ObjectGuid { get; }
    }

    public class MetaObject : IMetaObject
    {
        private readonly Guid objectGuid = Guid.NewGuid();

        public Guid ObjectGuid
        {
            get { return this.objectGuid; }
        }
    }

    public interface IObjectManager
    {
        event EventHandler<ProjectClosingEventArgs> ProjectClosing;
    }

    public class ObjectManager : IObjectManager
    {
        public event EventHandler<ProjectClosingEventArgs> ProjectClosing;

        /// <summary>
        /// Closes the project, telling every subscriber first.
        /// </summary>
        public void CloseProject()
        {
            var handler = this.ProjectClosing;
            if (handler != null)
            {
                handler(this, new ProjectClosingEventArgs());
            }
        }
    }
}

namespace _3S.CoDeSys.Core.Online
{
    public class OnlineEventArgs : EventArgs
    {
    }

    public interface IOnlineDevice
    {
        bool IsConnected { get; }
    }

    public interface IOnlineManager
    {
        event EventHandler<OnlineEventArgs> AfterDeviceLogin;

        event EventHandler<OnlineEventArgs> AfterDeviceLogout;

        IOnlineDevice GetOnlineDevice(Guid objectGuid);
    }

    public class OnlineManager : IOnlineManager
    {
        private readonly List<IDeviceObject> loggedInDevices = new List<IDeviceObject>();

        public event EventHandler<OnlineEventArgs> AfterDeviceLogin;

        public event EventHandler<OnlineEventArgs> AfterDeviceLogout;

        /// <summary>
        /// The devices that are logged in, in the order of their login.
        /// </summary>
        public IDeviceObject[] LoggedInDevices
        {
            get { return this.loggedInDevices.ToArray(); }
        }

        public void Login(IDeviceObject device)
        {
            this.loggedInDevices.Add(device);
            this.Raise(this.AfterDeviceLogin);
        }

        public void Logout(IDeviceObject device)
        {
            this.loggedInDevices.Remove(device);
            this.Raise(this.AfterDeviceLogout);
        }

        public IOnlineDevice GetOnlineDevice(Guid objectGuid)
        {
            return new OnlineDevice(this.loggedInDevices.Any(device => device.MetaObject.ObjectGuid == objectGuid));
        }

        private void Raise(EventHandler<OnlineEventArgs> handler)
        {
            if (handler != null)
            {
                handler(this, new OnlineEventArgs());
            }
        }

        private class OnlineDevice : IOnlineDevice
        {
            public OnlineDevice(bool isConnected)
            {
                this.IsConnected = isConnected;
            }

            public bool IsConnected { get; private set; }
        }
    }
}

namespace _3S.CoDeSys.Core.Printing
{
    public interface IPrintContext
    {
        Graphics Graphics { get; }

        Rectangle ThisPageRect { get; }
    }

    public interface IPrintPainterEx
    {
        /// <returns>True while more pages follow.</returns>
        bool PrintPage(IPrintContext ctx, out int nConsumedHeight);
    }

    public interface IPrintableEx
    {
        IPrintPainterEx CreatePrintPainter(long nPosition, int nLength);
    }

    /// <summary>
    /// A page to print on: a graphics surface and the page's printable area.
    /// </summary>
    public class PrintContext : IPrintContext
    {
        public PrintContext(Graphics graphics, Rectangle thisPageRect)
        {
            this.Graphics = graphics;
            this.ThisPageRect = thisPageRect;
        }

        public Graphics Graphics { get; private set; }

        public Rectangle ThisPageRect { get; private set; }
    }
}

namespace _3S.CoDeSys.Core.Views
{
    public interface IView
    {
    }

    public interface IEngineFrame
    {
        IView[] GetViews(Guid viewTypeGuid);
    }

    /// <summary>
    /// The host's main window: it hands out the open views of a kind.
    /// </summary>
    public class EngineFrame : IEngineFrame
    {
        private readonly List<KeyValuePair<Guid, IView>> views = new List<KeyValuePair<Guid, IView>>();

        public void AddView(Guid viewTypeGuid, IView view)
        {
            this.views.Add(new KeyValuePair<Guid, IView>(viewTypeGuid, view));
        }

        public IView[] GetViews(Guid viewTypeGuid)
        {
            return this.views.Where(view => view.Key == viewTypeGuid).Select(view => view.Value).ToArray();
        }
    }
}
