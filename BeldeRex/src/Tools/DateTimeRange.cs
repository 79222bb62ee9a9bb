/*
 * Calendar units from days up to years, plus hours, minutes and seconds.
 */
namespace BeldeRex.Tools
{
    public enum DateTimeRange
    {
        Days,
        Weeks,
        Months,
        Years,
        Hours,
        Minutes,
        Seconds,
    }
}
