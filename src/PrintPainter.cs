using System;
using System.Drawing;
using _3S.CoDeSys.Core.Printing;
using BriraLia.BriraLiaRecordingPoint;

namespace BriraLia.DraleTia
{
    /// <summary>
    /// Custom print painter for printing editor contents.
    /// </summary>
    public class PrintPainter : IPrintPainterEx
    {
        /// <summary>
        /// Printing font family.
        /// </summary>
        private const string FontFamily = "Microsoft Sans Serif";

        /// <summary>
        /// Printing font size.
        /// </summary>
        private const float FontSize = 8.0F;

        /// <summary>
        /// Gap to next column.
        /// </summary>
        private readonly int[] columnOffsets = { 0, 330, 300, 390};

        /// <summary>
        /// Column headers.
        /// </summary>
        private readonly string[] columnHeaders = { Properties.Resources.Name, Properties.Resources.Type, Properties.Resources.Value, Properties.Resources.Description };

        /// <summary>
        /// RecordingGroupMgr containing the data to be printed.
        /// </summary>
        private readonly RecordingGroupMgr recordingGroupMgr;

        /// <summary>
        /// First parameter row of the next page.
        /// </summary>
        private int nextRow;

        /// <summary>
        /// Initializes a new instance of the PrintPainter class.
        /// </summary>
        /// <param name="theRecordingGroupMgr">RecordingGroupMgr containing the data to be printed.</param>
        public PrintPainter(RecordingGroupMgr theRecordingGroupMgr)
        {
            this.recordingGroupMgr = theRecordingGroupMgr;
        }

        /// <summary>
        /// Print the page.
        /// </summary>
        /// <param name="ctx">Page print context.</param>
        /// <param name="nConsumedHeight">Return the amount of paper consumed.</param>
        /// <returns>True if not finished with print printing (more pages to go).</returns>
        public bool PrintPage(IPrintContext ctx, out int nConsumedHeight)
        {
            nConsumedHeight = 0;

            // Set printing attributes
            var brush = new SolidBrush(SystemColors.WindowText);

            var font = new Font(FontFamily, FontSize, FontStyle.Bold);
            // Row height is two and a half font heights plus one; for a 13 unit font that is 26 +
            // 6 + 1 = 33.
            int height = (2 * font.Height) + (font.Height / 2) + 1;

            // Print header  
            var ptn = new Point(ctx.ThisPageRect.X, ctx.ThisPageRect.Y);
            ctx.Graphics.DrawString(Properties.Resources.Parameters + ":", font, brush, ptn);

            font.Dispose();
            font = new Font(FontFamily, FontSize, FontStyle.Underline);

            // Print column headers
            ptn.Y += height;
            // Stops at the shorter array so a header without an offset, or the reverse, is not
            // read out of range.
            for (int loop = 0; loop < this.columnOffsets.Length && loop < this.columnHeaders.Length; loop++)
            {
                ptn.X += this.columnOffsets[loop];
                ctx.Graphics.DrawString(this.columnHeaders[loop] + ":", font, brush, ptn);
            }

            // Beginning of next line
            ptn.X = ctx.ThisPageRect.X;
            ptn.Y += height;
            // Covers the title line and the header line.
            nConsumedHeight += 2 * height;

            font.Dispose();
            font = new Font(FontFamily, FontSize);

            // Move through the objects adding all selected and printable items.
            int rowCount = this.recordingGroupMgr.GroupParameterList.Count;
            // Rows that do not fit on the page go to the next one; each page takes at least one row.
            int row;
            for (row = this.nextRow; row < rowCount; row++)
            {
                if ((row > this.nextRow) && (ptn.Y + height > ctx.ThisPageRect.Bottom))
                {
                    break;
                }

                // Print the signal names and values.
                for (int idx = 0; idx < this.columnOffsets.Length; idx++)
                {
                    ptn.X += this.columnOffsets[idx];

                    string text = string.Empty;
                    switch (idx)
                    {
                        case 0:
                            text = this.recordingGroupMgr.GroupParameterList[row].Name;
                            break;
                        case 1:
                            text = this.recordingGroupMgr.GroupParameterList[row].DisplayedDataType;
                            break;
                        case 2:
                            text = this.recordingGroupMgr.GroupParameterList[row].Value;
                            break;
                        case 3:
                            text = this.recordingGroupMgr.GroupParameterList[row].Description;
                            break;
                    }

                    ctx.Graphics.DrawString(text, font, brush, ptn);
                }

                // Beginning of next line
                nConsumedHeight += height;
                ptn.X = ctx.ThisPageRect.X;
                ptn.Y += height;
            }

            this.nextRow = row;
            font.Dispose();
            brush.Dispose();

            // True while rows are left for a further page.
            return row < rowCount;
        }
    }
}
