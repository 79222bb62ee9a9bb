using System.Globalization;
using System.Reflection;

namespace BeldeRex.Tools;

/// <summary>
/// Stands in for IParsable&lt;T&gt;, which this framework lacks: a type is parsable when it has a
/// public static TryParse(string, IFormatProvider, out T).
/// </summary>
public static class IParsableHelper
{
    private static MethodInfo GetTryParse<T>() =>
        typeof(T).GetMethod("TryParse", BindingFlags.Public | BindingFlags.Static, null,
            [typeof(string), typeof(IFormatProvider), typeof(T).MakeByRefType()], null);

    public static bool SupportsIParsable<T>() => GetTryParse<T>() is not null;

    public static bool TryParse<T>(string value, IFormatProvider provider, out T result)
    {
        object[] arguments = [value, provider, null];
        bool parsed = (bool)GetTryParse<T>().Invoke(null, arguments);
        result = parsed ? (T)arguments[2] : default;
        return parsed;
    }

    public static string ToString<T>(T value) =>
        value is IFormattable formattable ? formattable.ToString(null, CultureInfo.InvariantCulture) : value?.ToString();
}
