/*
 * Selects All, Left or Right; All is 0 and so the default value.
 */
namespace BeldeRex.Controls {
    public enum OverflowControl
    {
        All,
        Left,
        Right
    }
}
