using System;

namespace BeldeRex.Controls
{
    /// <summary>
    /// Describes the state of the <see cref="BaseButtonControl"/> class.
    /// </summary>
    [Flags]
    public enum ButtonState
    {
        /// <summary>
        /// button cannot be clicked (is disabled), but mouse can hover.
        /// </summary>
        Disabled = 0b_00000000,
        /// <summary>
        /// button is showing but mouse is not hovering.
        /// </summary>
        Normal =    0b_00000001,

        /// <summary>
        /// mouse is hovering, but no clicked have been performed yet.
        /// </summary>
        MouseHover = 0b_00000010,

        /// <summary>
        /// mouse clicked left or right. (by default).
        /// </summary>
        MouseDefaultDown = 0b_00000100,
        /// <summary>
        /// mouse clicked any button other than left or right.
        /// </summary>
        MouseOtherDown = 0b_00001000,
        /// <summary>
        /// button is focused.
        /// </summary>
        Focused = 0b_00010000,
    }
}
