/*
 * Two reasons a settings container is incompatible: wrong container type or old application
 * version.
 */
namespace BeldeRex.Settings
{
    public enum IncompatibleContainerReason
    {
        IncorrectContainerType,
        OldApplicationVersion,
    }
}
