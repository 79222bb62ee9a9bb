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
        None,
        /// <summary>
        /// when mouse is hovering.
        /// </summary>
        Hover,
        /// <summary>
        /// when mouse clicked the left button (or the alternate derivative button).
        /// </summary>
        ClickLeft,
        /// <summary>
        /// when mouse clicked any other button.
        /// </summary>
        ClickOther,
    }
}
