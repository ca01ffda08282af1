// Stand-in for the PLC IDE's SDK (the host cannot be had here): the navigator types that the
// plug-in reads, and a plain online view whose navigator lists the devices that are logged in.
using System;
using System.Linq;
using _3S.CoDeSys.Core.Online;
using _3S.CoDeSys.Core.Views;

namespace _3S.CoDeSys.NavigatorControl
{
    public interface ISVNode
    {
        Guid ObjectGuid { get; }

        ISVNode Parent { get; }

        Type ObjectType { get; }
    }

    public interface INavigatorControl
    {
        ISVNode[] AllSVNodes { get; }
    }

    public class SVNode : ISVNode
    {
        public SVNode(Guid objectGuid, Type objectType, ISVNode parent)
        {
            this.ObjectGuid = objectGuid;
            this.ObjectType = objectType;
            this.Parent = parent;
        }

        public Guid ObjectGuid { get; private set; }

        public ISVNode Parent { get; private set; }

        public Type ObjectType { get; private set; }
    }

    /// <summary>
    /// The online view: one node for each device that is logged in.
    /// </summary>
    public class OnlineView : IView, INavigatorControl
    {
        private readonly OnlineManager onlineMgr;

        public OnlineView(OnlineManager onlineMgr)
        {
            this.onlineMgr = onlineMgr;
        }

        public ISVNode[] AllSVNodes
        {
            get
            {
                return this.onlineMgr.LoggedInDevices
                    .Select(device => (ISVNode)new SVNode(device.MetaObject.ObjectGuid, device.GetType(), null))
                    .ToArray();
            }
        }
    }
}
