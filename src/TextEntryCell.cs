using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using BriraLia.BriraLiaRecordingPoint;

namespace BriraLia.DraleTia
{
    /// <summary>
    /// Value column cell, edited with a TextEntryCellEditControl filled from the row's ParameterEditData.
    /// </summary>
    public class TextEntryCell : SelectionCell
    {
        /// <summary>
        /// Gets the type of the cell's editing control.
        /// </summary>
        public override Type EditType
        {
            get { return typeof(TextEntryCellEditControl); }
        }

        /// <summary>
        /// Fills the editing control from the row's parameter.
        /// </summary>
        /// <param name="rowIndex">The row being edited.</param>
        /// <param name="initialFormattedValue">The cell's formatted value [unused].</param>
        /// <param name="dataGridViewCellStyle">The cell's style.</param>
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            // No base call: under Mono it puts its own text box in as the editing control.
            var control = (TextEntryCellEditControl)this.DataGridView.EditingControl;
            var para = (ParameterEditData)this.DataGridView.Rows[rowIndex].Tag;
            control.ComboStrings.Clear();
            foreach (var comboString in para.ComboStrings)
            {
                control.ComboStrings.Add(comboString);
            }

            // ComboStrings first, since Value chooses between the combo box and the text box.
            control.Value = Convert.ToString(this.GetValue(rowIndex), CultureInfo.CurrentCulture);
            control.DefaultValue = para.DefaultValue;
        }

        /// <summary>
        /// Keeps the cell's value: the editing control hands its value on through
        /// EditingControlValueChanged, and its formatted value is always empty.
        /// </summary>
        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            return this.GetValue(this.RowIndex);
        }

        /// <summary>
        /// Sets the value unless it equals the current one, so an equal value raises no CellValueChanged.
        /// </summary>
        protected override bool SetValue(int rowIndex, object value)
        {
            return Equals(this.GetValue(rowIndex), value) || base.SetValue(rowIndex, value);
        }
    }
}
