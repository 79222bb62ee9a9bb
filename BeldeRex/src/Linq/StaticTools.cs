namespace BeldeRex.Linq;

public static class StaticTools
{
    /// <summary>
    /// The attributes of type <typeparamref name="T"/> on the type, inherited ones included.
    /// </summary>
    public static IEnumerable<T> GetCustomAttributes<T>(this Type type) where T : Attribute =>
        type.GetCustomAttributes(typeof(T), true).Cast<T>();

    /// <summary>
    /// The local time of a Unix time stamp in seconds.
    /// </summary>
    public static DateTime FromUnixTicks(long ticks) => DateTimeOffset.FromUnixTimeSeconds(ticks).LocalDateTime;
}
