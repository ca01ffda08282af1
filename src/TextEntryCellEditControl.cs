using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;

namespace BriraLia.DraleTia
{
    /// <summary>
    /// Custom edit cell used for parameter editing.
    /// </summary>
    public class TextEntryCellEditControl : TextEntryCellPanel, IDataGridViewEditingControl
    {
        private bool valueChanged;
        private int rowIndex;

        /// <summary>
        /// DataGridView column from DataGridView template (not edit control column) that we should save.
        /// </summary>
        public static int EditableColumnIndex { get; set; }

        /// <summary>
        /// Implements the IDataGridViewEditingControl.EditingControlFormattedValue property.
        /// </summary>
        public object EditingControlFormattedValue
        {
            // Not used for the combo box
            get { return string.Empty; }
            // Assignments are ignored; the value reaches the grid through
            // EditingControlValueChanged.
            set { }
        }

        /// <summary>
        /// Implements the IDataGridViewEditingControl.EditingControlRowIndex property.
        /// </summary>
        public int EditingControlRowIndex
        {
            get { return this.rowIndex; }
            set { this.rowIndex = value; }
        }

        /// <summary>
        /// Implements the IDataGridViewEditingControl.RepositionEditingControlOnValueChange property.
        /// </summary>
        public bool RepositionEditingControlOnValueChange
        {
            // The cell keeps its position when the value changes.
            get { return false; }
        }

        /// <summary>
        /// The DataGridView that contains this editing control.
        /// </summary>
        public DataGridView EditingControlDataGridView { get; set; }

        /// <summary>
        /// Implements the IDataGridViewEditingControl.EditingControlValueChanged property.
        /// </summary>
        public bool EditingControlValueChanged
        {
            get
            {
                return this.valueChanged;
            }

            set
            {
                // Only a change of the flag pushes the value; setting true twice in a row writes
                // the cell once.
                if (this.valueChanged != value)
                {
                    this.valueChanged = value;
                    // EditingControlDataGridView must be set and rowIndex valid before the flag
                    // changes, or this line throws.
                    var cellValue = this.EditingControlDataGridView.Rows[this.rowIndex].Cells[EditableColumnIndex].Value;
                    // An equal value is not written again, so CellValueChanged fires only on a real
                    // change; an empty (null) cell takes the value.
                    if ((cellValue == null) || (cellValue.ToString() != this.Value))
                    {
                        this.EditingControlDataGridView.Rows[this.rowIndex].Cells[EditableColumnIndex].Value = this.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Implements the IDataGridViewEditingControl.EditingPanelCursor property.
        /// </summary>
        public Cursor EditingPanelCursor
        {
            get { return this.Cursor; }
        }

        /// <summary>
        /// Implements the IDataGridViewEditingControl.GetEditingControlFormattedValue method.
        /// </summary>
        /// <param name="context"> An System.Windows.Forms.DataGridViewDataErrorContexts.</param>
        /// <returns>An System.Object that represents the formatted version of the cell contents.</returns>
        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            // Always an empty string, since EditingControlFormattedValue ignores the edited text.
            return EditingControlFormattedValue;
        }

        /// <summary>
        /// Implements the IDataGridViewEditingControl.ApplyCellStyleToEditingControl method.
        /// </summary>
        /// <param name="dataGridViewCellStyle"> A System.Windows.Forms.DataGridViewCellStyle that represents the style of the cell. </param>
        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            this.Font = dataGridViewCellStyle.Font;
        }

        /// <summary>
        /// Implements the IDataGridViewEditingControl.EditingControlWantsInputKey method.
        /// </summary>
        /// <param name="keyData">A System.Windows.Forms.Keys that represents the key that was pressed.</param>
        /// <param name="dataGridViewWantsInputKey">true when the System.Windows.Forms.DataGridView wants to process the System.Windows.Forms.Keys in keyData; otherwise, false. </param>
        /// <returns>true when the key indicates navigation, which means that the System.Windows.Forms.Keys should be sent to the System.Windows.Forms.DataGridView; false when the key is a normal input key.</returns>
        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            // Let the DataGridView handle the keys it is interested in and preprocess the rest.
            switch (keyData & Keys.KeyCode)
            {
                // cursor left/right keys
                case Keys.End:
                // Caret movement keys go to the grid, which moves between cells instead of within
                // the text.
                case Keys.Left:
                case Keys.Right:
                case Keys.Home:
                    return true;
                default:
                    // Other keys stay in the control only when the grid does not claim them.
                    return !dataGridViewWantsInputKey;
            }
        }

        /// <summary>
        /// Implements the IDataGridViewEditingControl.PrepareEditingControlForEdit method.
        /// </summary>
        /// <param name="selectAll">true if the contents of the editing control should be selected; otherwise, false.</param>
        public void PrepareEditingControlForEdit(bool selectAll)
        {
            // The selectAll argument is ignored; the caret is always put at the end of the text.
            this.SelectTextBoxContents();
        }
    }
}
