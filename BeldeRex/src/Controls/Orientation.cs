/*
 * Two layout directions, horizontal or vertical, for controls in this namespace.
 */
namespace BeldeRex.Controls
{
    public enum Orientation
    {
        Horizontal,
        Vertical,
    }
}
