namespace BeldeRex.Controls {
    /// <summary>
    /// an enum for the different mode to handle overflow in documenttabstrips
    /// </summary>
    public enum OverflowMode {
        /// <summary>
        /// Handles overflow automatic
        /// </summary>
        Overflow,
        /// <summary>
        /// Shows arrows on the overflow control, and allows the manual handling of overflowed documents.
        /// </summary>
        OverflowArrows
    }
}
