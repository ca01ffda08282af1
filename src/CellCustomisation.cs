namespace BriraLia.DraleTia
{
    /// <summary>
    /// Custom cell class that's used for all cell tags to indicate Focus status.
    /// </summary>
    public class CellCustomisation
    {
        /// <summary>
        /// Gets or sets a value indicating whether the cell has focus.
        /// </summary>
        public bool HasFocus { get; set; }
    }
}
