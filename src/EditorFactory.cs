/*
 * Offers a connector editor for one device and connector combination: GetMatch scores each pair,
 * and Create builds a new Editor without using its arguments.
 */
using System;

using _3S.CoDeSys.Core.Components;
using _3S.CoDeSys.DeviceEditor;
using _3S.CoDeSys.DeviceObject;

namespace BriraLia.DraleTia
{
	[TypeGuid("{4B8C2F31-32A2-4F00-8340-B4A465DCC025}")]
	public class EditorFactory : IConnectorEditorFactory
	{
		public _3S.CoDeSys.DeviceEditor.IConnectorEditor Create(IDeviceObject deviceObject, IConnector connector, HideParameterDelegate paramFilter)
		{
			return new Editor();
		}

		public int GetMatch(IDeviceObject deviceObject, IConnector connector)
		{
			// Both the device type and the connector module type must match; any other pair scores
			// -1.
			if(deviceObject.DeviceIdentification.Type == 5000 && connector.ModuleType==40104)
			{
				return 100;
			}
			return -1;
		}
	}
}
