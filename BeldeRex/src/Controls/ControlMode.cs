/*
 * Two-way choice between Automatic and Manual, where Automatic is 0 and so the default value.
 */
namespace BeldeRex.Controls {
    public enum ControlMode
    {
        Automatic,
        Manual
    }
}
