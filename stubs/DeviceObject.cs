// Stand-in for the PLC IDE's SDK (the host cannot be had here): the device object types that
// the plug-in reads, and plain working devices, connectors and parameters.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using _3S.CoDeSys.Core.Objects;

namespace _3S.CoDeSys.DeviceObject
{
    public interface IDeviceIdentification
    {
        int Type { get; }
    }

    public interface IDeviceObject
    {
        IDeviceIdentification DeviceIdentification { get; }

        IMetaObject MetaObject { get; }
    }

    /// <summary>
    /// A parameter of a connector; an enumeration's value is an index into EnumValueNames.
    /// </summary>
    public interface IParameter
    {
        long Id { get; }

        string Name { get; }

        string DataType { get; }

        string Value { get; set; }

        string DefaultValue { get; }

        string Description { get; }

        string[] EnumValueNames { get; }
    }

    public interface IConnector
    {
        int ModuleType { get; }

        IList<IParameter> Parameters { get; }

        IDeviceObject GetDeviceObject();
    }

    public interface IConnector9 : IConnector
    {
    }

    public class DeviceObject : IDeviceObject, IDeviceIdentification
    {
        private readonly IMetaObject metaObject = new MetaObject();
        private readonly Collection<Connector> connectors = new Collection<Connector>();

        public DeviceObject(int type)
        {
            this.Type = type;
        }

        public int Type { get; private set; }

        public IDeviceIdentification DeviceIdentification
        {
            get { return this; }
        }

        public IMetaObject MetaObject
        {
            get { return this.metaObject; }
        }

        public Collection<Connector> Connectors
        {
            get { return this.connectors; }
        }
    }

    public class Connector : IConnector9
    {
        private readonly DeviceObject device;
        private readonly List<IParameter> parameters = new List<IParameter>();

        /// <summary>
        /// Creates a connector and adds it to the device.
        /// </summary>
        public Connector(DeviceObject device, int connectorId, int moduleType)
        {
            this.device = device;
            this.ConnectorId = connectorId;
            this.ModuleType = moduleType;
            device.Connectors.Add(this);
        }

        public int ConnectorId { get; private set; }

        public int ModuleType { get; private set; }

        public IList<IParameter> Parameters
        {
            get { return this.parameters; }
        }

        public IDeviceObject GetDeviceObject()
        {
            return this.device;
        }
    }

    public class Parameter : IParameter
    {
        public Parameter(long id, string name, string dataType, string value, string defaultValue, string description, params string[] enumValueNames)
        {
            this.Id = id;
            this.Name = name;
            this.DataType = dataType;
            this.Value = value;
            this.DefaultValue = defaultValue;
            this.Description = description;
            this.EnumValueNames = enumValueNames;
        }

        public long Id { get; private set; }

        public string Name { get; private set; }

        public string DataType { get; private set; }

        public string Value { get; set; }

        public string DefaultValue { get; private set; }

        public string Description { get; private set; }

        public string[] EnumValueNames { get; private set; }
    }
}
