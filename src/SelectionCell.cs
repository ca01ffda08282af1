using System.Drawing;
using System.Windows.Forms;

namespace BriraLia.DraleTia
{
    /// <summary>
    /// Grid cell that paints its row as selected only while its CellCustomisation says the page has focus,
    /// and its text grey while the grid is disabled.
    /// </summary>
    public class SelectionCell : DataGridViewTextBoxCell
    {
        /// <summary>
        /// Paints the cell: grey while the grid is disabled, not selected while it or the page lacks focus.
        /// </summary>
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            if (!this.DataGridView.Enabled)
            {
                // Neither .NET nor Mono greys out a disabled grid, so a grid locked while online
                // shows its text grey.
                cellStyle = new DataGridViewCellStyle(cellStyle) { ForeColor = SystemColors.GrayText };
            }

            var cellCustomisation = this.Tag as CellCustomisation;
            if ((cellCustomisation == null) || !cellCustomisation.HasFocus || !this.DataGridView.Enabled)
            {
                // Selection colours equal to the normal ones: Mono picks the text colour from the
                // cell's Selected property, not from cellState.
                cellStyle = new DataGridViewCellStyle(cellStyle) { SelectionBackColor = cellStyle.BackColor, SelectionForeColor = cellStyle.ForeColor };
            }

            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
        }
    }
}
