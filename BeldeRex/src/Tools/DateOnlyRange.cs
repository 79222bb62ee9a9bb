/*
 * Calendar units from days up to years, with no time-of-day units.
 */
namespace BeldeRex.Tools
{
    public enum DateOnlyRange
    {
        Days,
        Weeks,
        Months,
        Years,
    }
}
