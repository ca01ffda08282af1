using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using _3S.CoDeSys.DeviceEditor;

namespace BriraLia.BriraLiaRecordingPoint
{
    /// <summary>
    /// Reads the parameters of a data recording group connector and writes edited values back.
    /// </summary>
    public class RecordingGroupMgr
    {
        /// <summary>
        /// IEC 61131-3 TIME literal: prefix, optional sign, then numbers with units, an underscore
        /// allowed between them.
        /// </summary>
        private static readonly Regex IecTimeLiteral = new Regex(
            @"^(?:t|time)#-?(?:(\d+(?:\.\d+)?)(ms|d|h|m|s)(?:_(?=\d))?)+$",
            RegexOptions.IgnoreCase);

        /// <summary>
        /// Time units from the largest to the smallest.
        /// </summary>
        private static readonly string[] TimeUnits = { "d", "h", "m", "s", "ms" };

        private readonly IConnectorEditorFrame frame;
        private readonly int connectorId;
        private readonly List<ParameterEditData> groupParameterList = new List<ParameterEditData>();

        /// <summary>
        /// Initializes a new instance of the RecordingGroupMgr class from the connector's parameters.
        /// </summary>
        /// <param name="frame">The editor frame.</param>
        /// <param name="connectorId">The data recording group connector.</param>
        public RecordingGroupMgr(IConnectorEditorFrame frame, int connectorId)
        {
            this.frame = frame;
            this.connectorId = connectorId;
            foreach (var parameter in frame.GetConnector(connectorId, false).Parameters)
            {
                var para = new ParameterEditData
                {
                    Name = parameter.Name,
                    DisplayedDataType = parameter.DataType,
                    Value = parameter.Value,
                    DefaultValue = parameter.DefaultValue,
                    Description = parameter.Description,
                    ParameterStartId = parameter.Id
                };
                foreach (var valueName in parameter.EnumValueNames)
                {
                    para.ComboStrings.Add(valueName);
                }

                this.groupParameterList.Add(para);
            }
        }

        /// <summary>
        /// Gets the group's parameters.
        /// </summary>
        public List<ParameterEditData> GroupParameterList
        {
            get { return this.groupParameterList; }
        }

        /// <summary>
        /// Tests whether text is an IEC 61131-3 TIME literal such as t#1h2m3s4ms or t#1.5s: units in
        /// falling order, each at most once, a fraction only on the last.
        /// </summary>
        /// <param name="text">The literal.</param>
        /// <returns>True if valid; otherwise, false.</returns>
        public bool IsValidIECTime(string text)
        {
            var match = IecTimeLiteral.Match(text);
            if (!match.Success)
            {
                return false;
            }

            var numbers = match.Groups[1].Captures;
            var units = match.Groups[2].Captures;
            var previousUnit = -1;
            for (int loop = 0; loop < units.Count; loop++)
            {
                var unit = System.Array.IndexOf(TimeUnits, units[loop].Value.ToLowerInvariant());
                if ((unit <= previousUnit) || (numbers[loop].Value.Contains(".") && (loop < units.Count - 1)))
                {
                    return false;
                }

                previousUnit = unit;
            }

            return true;
        }

        /// <summary>
        /// Stores the parameter's value in the connector.
        /// </summary>
        /// <param name="para">The edited parameter.</param>
        public void UpdateGroupParameterValue(ParameterEditData para)
        {
            var connector = this.frame.GetConnector(this.connectorId, true);
            connector.Parameters.First(parameter => parameter.Id == para.ParameterStartId).Value = para.Value;
        }
    }
}
