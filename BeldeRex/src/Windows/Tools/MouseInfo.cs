namespace BeldeRex.Windows.Tools
{
    /// <summary>
    /// Information about the mouse as the system has it set up.
    /// </summary>
    public static class MouseInfo
    {
        /// <summary>
        /// The primary mouse button as mouse events report it: the left one, also when the system
        /// has the mouse buttons swapped (it then swaps the buttons' messages itself).
        /// </summary>
        public static MouseButtons DefaultButton
            => MouseButtons.Left;
    }
}
