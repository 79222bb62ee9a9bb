namespace BeldeRex.Controls
{
    /// <summary>
    /// Keeps a list of the splitting styles available for a button.
    /// </summary>
    public enum ButtonSplitStyle
    {
        /// <summary>
        /// displays split only if the button has context menu item.
        /// when mouse hover, Windows adds a separator line in addition to arrow image.
        /// </summary>
        AutomaticNormalSplit,
        /// <summary>
        /// displays without split even if it has context menu item.
        /// </summary>
        NoSplit,
        /// <summary>
        /// writes the dropdown button (if avilable) next to normal button.
        /// the dropdown button looks like the drop-down button
        /// </summary>
        NormalSplit,
        /// <summary>
        /// displays split only if the button has context menu item.
        /// when mouse hover, the window shows a border around
        /// </summary>
        SimpleSplit,
        /// <summary>
        /// the whole button opens the drop-down menu; the arrow is shown without a split line.
        /// </summary>
        FullClickCommandButton,
    }
}
