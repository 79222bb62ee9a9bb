namespace BeldeRex.Windows.Tools
{
    /// <summary>
    /// Information about the mouse as the system has it set up.
    /// </summary>
    public static class MouseInfo
    {
        /// <summary>
        /// The primary mouse button: the left one, or the right one when the system has the
        /// mouse buttons swapped.
        /// </summary>
        public static MouseButtons DefaultButton
            => SystemInformation.MouseButtonsSwapped ? MouseButtons.Right : MouseButtons.Left;
    }
}
