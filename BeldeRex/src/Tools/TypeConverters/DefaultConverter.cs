/*
 * Converts the types listed in CanConvert to and from text with no converter object: FromString
 * and ToString each pass the type through Reflection.GetOriginalType, test it and pick a
 * conversion, so strings travel as Base64 and dates in round-trip form. The collection converters
 * fall back on it when no element converter is set.
 */
using System.Drawing;
using System.Globalization;

namespace BeldeRex.Tools.TypeConverters;

internal static class DefaultConverter
{
    internal static bool CanConvert<T>()
    {
        // Must stay in step with the type checks in both FromString and ToString.
        var t = Reflection.GetOriginalType<T>();
        return (t == typeof(string)
                  || t == typeof(bool)
                  || t == typeof(DateTime)
                  || t == typeof(double)
                  || t == typeof(float)
                  || t == typeof(int)
                  || t == typeof(long)
                  || t == typeof(Point)
            );
    }

    /// <summary>
    /// A null result, from blank text or a type with no branch, becomes default(T), for example 0
    /// for int.
    /// </summary>
    internal static T? FromString<T>(string value) => FromString(typeof(T), value) is T result ? result : default;

    internal static string? ToString<T>(T value) => ToString(typeof(T), value);

    /// <summary>
    /// Blank input becomes null, and for value types FromString&lt;T&gt; then yields the default
    /// value.
    /// </summary>
    private static object? FromString(Type toType, string value)
    {
        toType = Reflection.GetOriginalType(toType);
        object? toValue = null;
        if (string.IsNullOrWhiteSpace(value))
        {
            return null;
        }
        // String values are stored as Base64 by ToString, so reading decodes them back.
        if (toType == typeof(string))
        {
            try
            {
                toValue = Base64Tools.Base64ToString(value);
            }
            catch (Exception)
            {
                // Eat errors in the guess that they won't matter for a value conversion
                toValue = value;
            }
        }
        if (toType == typeof(bool))
        {
            //If this fails, it returns false...
            try
            {
                // Convert.ToBoolean accepts "True" or "false" in any letter case; any other text
                // lands in the catch and reads as false.
                toValue = Convert.ToBoolean(value);
            }
            catch (Exception)
            {
                // Eat errors in the guess that they won't matter for a value conversion
                toValue = false;
            }
        }
        if (toType == typeof(DateTime))
        {
            // Written in the round-trip form, whatever the culture.
            toValue = DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }
        // Numbers parse with the current culture, as ToString writes them, and bad or overflowing
        // text throws instead of falling back.
        if (toType == typeof(double))
        {
            toValue = Convert.ToDouble(value);
        }
        if (toType == typeof(float))
        {
            toValue = Convert.ToSingle(value);
        }
        if (toType == typeof(int))
        {
            toValue = Convert.ToInt32(value);
        }
        if (toType == typeof(long))
        {
            toValue = Convert.ToInt64(value);
        }
        if (toType == typeof(Point))
        {
            toValue = BeldeRex.Linq.StringTools.ConvertStringToPoint(value, false);
        }
        // A type with no branch here is left as null.
        return toValue;
    }

    private static string? ToString(Type fromType, object? value)
    {
        if (value is null)
        {
            return null;
        }
        fromType = Reflection.GetOriginalType(fromType);
        if (fromType == typeof(string))
        {
            var stringValue = (string)value;
            // Blank strings are written as empty, and FromString reads empty back as null, so ""
            // or "  " round-trips to null.
            if (!string.IsNullOrWhiteSpace(stringValue))
            {
                return Base64Tools.StringToBase64(stringValue);
            }

            return string.Empty;
        }
        else if (fromType == typeof(bool))
        {
            return value.ToString() ?? "false";
        }
        else if (fromType == typeof(DateTime))
        {
            // The "o" format is what the RoundtripKind parse in FromString reads back, keeping the
            // Kind.
            return ((DateTime)value).ToString("o", CultureInfo.InvariantCulture);
        }
        else if (fromType == typeof(double))
        {
            return value.ToString() ?? "0.0";
        }
        else if (fromType == typeof(float))
        {
            return value.ToString() ?? "0.0";
        }
        else if (fromType == typeof(int))
        {
            return value.ToString() ?? "0";
        }
        else if (fromType == typeof(long))
        {
            return value.ToString() ?? "0";
        }
        else if (fromType == typeof(Point))
        {
            // Point.ToString gives text like "{X=1,Y=2}".
            return value.ToString() ?? "0,0";
        }

        // Types outside the list still get their own ToString, though FromString cannot read them
        // back.
        return value.ToString();
    }
}
