// Stand-in for the PLC IDE's SDK (the host cannot be had here): the device editor types that
// the plug-in implements or calls, and a plain editor frame that hands out a device's connectors.
using System.Linq;
using System.Windows.Forms;
using _3S.CoDeSys.DeviceObject;

namespace _3S.CoDeSys.DeviceEditor
{
    /// <summary>
    /// Tells whether the generic editor hides a parameter.
    /// </summary>
    public delegate bool HideParameterDelegate(long parameterId);

    public interface IEditorPage
    {
        string PageName { get; }

        Control Control { get; }
    }

    public interface IEditorPageAppearance
    {
    }

    public interface IBaseDeviceEditor
    {
        IEditorPage[] Pages { get; }

        void Reload();
    }

    public interface IConnectorEditorFrame
    {
        IConnector GetConnector(int connectorId, bool toModify);
    }

    public interface IConnectorEditor : IBaseDeviceEditor
    {
        IConnectorEditorFrame ConnectorEditorFrame { get; set; }

        int ConnectorId { get; set; }
    }

    public interface IConnectorEditorFactory
    {
        int GetMatch(IDeviceObject deviceObject, IConnector connector);

        IConnectorEditor Create(IDeviceObject deviceObject, IConnector connector, HideParameterDelegate paramFilter);
    }

    /// <summary>
    /// The frame around a device's connector editors.
    /// </summary>
    public class ConnectorEditorFrame : IConnectorEditorFrame
    {
        private readonly DeviceObject.DeviceObject device;

        public ConnectorEditorFrame(DeviceObject.DeviceObject device)
        {
            this.device = device;
        }

        public IConnector GetConnector(int connectorId, bool toModify)
        {
            return this.device.Connectors.FirstOrDefault(connector => connector.ConnectorId == connectorId);
        }
    }
}
