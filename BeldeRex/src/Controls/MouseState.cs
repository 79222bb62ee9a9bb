namespace BeldeRex.Controls
{
    /// <summary>
    /// Defines the state of the mouse on the button.
    /// </summary>
    public enum MouseState
    {
        /// <summary>
        /// when mouse doesn't hover.
        /// </summary>
        MouseUp,
        /// <summary>
        /// when mouse is hovering.
        /// </summary>
        MouseOver,
        /// <summary>
        /// when mouse clicked the left button (or the alternate derivative button).
        /// </summary>
        LeftMouseDown,
        /// <summary>
        /// when mouse clicked any other button.
        /// </summary>
        OtherMouseDown,
    }
}
