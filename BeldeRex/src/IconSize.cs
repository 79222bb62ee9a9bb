/*
 * Icon size choice backed by uint, where Large is zero and Small is one.
 */
namespace BeldeRex
{
    public enum IconSize : uint
    {
        Large = 0x0,
        Small = 0x1
    }
}
