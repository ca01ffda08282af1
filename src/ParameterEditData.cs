using System.Collections.ObjectModel;

namespace BriraLia.BriraLiaRecordingPoint
{
    /// <summary>
    /// One parameter of a data recording group as the page shows and edits it.
    /// </summary>
    public class ParameterEditData
    {
        private readonly Collection<string> comboStrings = new Collection<string>();

        /// <summary>
        /// Gets or sets the parameter name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the data type shown for the parameter, e.g. WSTRING, UINT or TIME.
        /// </summary>
        public string DisplayedDataType { get; set; }

        /// <summary>
        /// Gets or sets the value; for an enumeration, an index into ComboStrings.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets the default value.
        /// </summary>
        public string DefaultValue { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the parameter ID, e.g. 192000 for the scan class and 207000 for the group name.
        /// </summary>
        public long ParameterStartId { get; set; }

        /// <summary>
        /// Gets the names of an enumeration's values; empty for other data types.
        /// </summary>
        public Collection<string> ComboStrings
        {
            get { return this.comboStrings; }
        }
    }
}
