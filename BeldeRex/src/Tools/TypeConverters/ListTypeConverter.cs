/*
 * Uses the same "{a,b,c}" text form and element converter choice as IEnumerableBaseConverter, but
 * reading builds a List, so every element is converted at once inside FromString.
 */
namespace BeldeRex.Tools.TypeConverters;

/// <summary>
/// Represents an <see cref="ITypeConverter{T}"/> for <see cref="IList{T}"/> 
/// </summary>
/// <typeparam name="T">Generic type of the underlying values</typeparam>
public class ListTypeConverter<T> : IIEnumerableTypeConverter<T, IList<T>>
{
    /// <inheritdoc/>
    public bool Strict { get; set; } = true;

    /// <inheritdoc/>
    public ListTypeConverter()
    {
        // Enum and Guid element types are not in DefaultConverter's list, so they get a converter
        // here; setting DataConverter later replaces it.
        if (typeof(T).IsEnum)
        {
            DataConverter = ConverterHelper.EnumTypeConverter<T>();
        }
        if (typeof(T) == typeof(Guid))
        {
            DataConverter = ConverterHelper.GuidTypeConverter<T>();
        }
    }

    /// <inheritdoc/>
    public Type ChildType => typeof(T);

    /// <inheritdoc/>
    public Type DataType => typeof(IList<T>);

    /// <inheritdoc/>
    public ITypeConverter<T>? DataConverter { get; set;}

    /// <inheritdoc/>
    public IList<T> FromString(string value)
    {
        Func<string, T?> ConvertFunc;
        if (string.IsNullOrEmpty(value))
        {
            // A new empty List is returned for empty text, matching what ToString writes for an
            // empty list.
            return new List<T>();
        }
        // DataConverter, when set, wins over both fallbacks; only when it is null and neither
        // DefaultConverter nor IParsable support applies does reading fail.
        if (DataConverter is null && !DefaultConverter.CanConvert<T?>() && !IParsableHelper.SupportsIParsable<T>())
        {
            throw new Exception($"Can not convert from {typeof(T).Name} to string. Make sure {nameof(DataConverter)} is set.");
        }
        else if (DataConverter is null && DefaultConverter.CanConvert<T>())
        {
            ConvertFunc = (inString) => DefaultConverter.FromString<T?>(inString);
        }
        else if (DataConverter is null && IParsableHelper.SupportsIParsable<T>())
        {
            ConvertFunc = (inString) =>
            {
                // An element the parse rejects becomes default(T), for example 0 for int.
                if (IParsableHelper.TryParse(inString, null, out T? result))
                {
                    return result;
                }
                else { return default(T?); }
            };
        }
        else
        {
            ConvertFunc = (inString) => DataConverter!.FromString(inString);
        }

        // For "{4,5}", the braces are cut off and "4" and "5" converted; ToList makes any
        // conversion error throw here rather than later.
        return value.Substring(1, value.Length - 2)
                    .Split(',')
                    .Select(i => ConvertFunc(i)!)
                    .ToList();
    }

    /// <inheritdoc/>
    public string ToString(IList<T> value)
    {
        Func<T?, string> ConvertFunc;
        if (!value.Any())
        {
            return string.Empty;
        }
        if (DataConverter is null && !DefaultConverter.CanConvert<T?>() && !IParsableHelper.SupportsIParsable<T>())
        {
            throw new Exception($"Can not convert from string to {typeof(T).Name}. Make sure {nameof(DataConverter)} is set.");
        }
        else if (DataConverter is null && DefaultConverter.CanConvert<T>())
        {
            ConvertFunc = (v) => DefaultConverter.ToString<T?>(v)!;
        }
        else if (DataConverter is null && IParsableHelper.SupportsIParsable<T>())
        {
            ConvertFunc = (v) => IParsableHelper.ToString(v!);
        }
        else
        {
            ConvertFunc = (v) => DataConverter!.ToString(v!);
        }

        // Joins the converted elements with commas inside braces, for example [4, 5] gives
        // "{4,5}".
        return "{" + string.Join(",", value.Select(v => ConvertFunc(v))) + "}";
    }
}
