/*
 * Writes a sequence as "{a,b,c}", each element turned to text by a chosen element converter, and
 * reads such text back into a lazily converted sequence. The element converter is DataConverter
 * when set, else DefaultConverter for its listed types, else the type's IParsable support; with
 * none of these both directions throw.
 */
namespace BeldeRex.Tools.TypeConverters;

/// <summary>
/// Represents an <see cref="ITypeConverter{T}"/> for <see cref="IEnumerable{T}"/>
/// </summary>
/// <typeparam name="T">Generic type of the underlying <see cref="IEnumerable"/> values</typeparam>
public class IEnumerableBaseConverter<T> : IIEnumerableTypeConverter<T, IEnumerable<T>>
{
    /// <inheritdoc/>
    public bool Strict { get; set; } = true;

    /// <inheritdoc/>
    public IEnumerableBaseConverter()
    {
        // Enum and Guid elements get a converter up front, as neither is in DefaultConverter's
        // list; a caller can still replace it.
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
    public Type DataType => typeof(IEnumerable<T>);

    /// <inheritdoc/>
    public Type ChildType => typeof(T);

    /// <inheritdoc/>
    public ITypeConverter<T>? DataConverter { get; set;}

    /// <inheritdoc/>
    public IEnumerable<T> FromString(string value)
    {
        Func<string, T?> ConvertFunc;
        if (string.IsNullOrEmpty(value))
        {
            // Empty text, which ToString writes for an empty sequence, reads back as an empty
            // sequence.
            return Enumerable.Empty<T>();
        }
        if (DataConverter is null && !DefaultConverter.CanConvert<T>() && !IParsableHelper.SupportsIParsable<T>())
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
                // Text the parse rejects becomes default(T) rather than throwing.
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

        // Drops the first and last character, the braces, and splits on commas: "{1,2,3}" gives
        // "1", "2", "3". Select is deferred, so elements convert, and any error throws, only when
        // enumerated, and again on each enumeration.
        return value.Substring(1, value.Length - 2)
                        .Split(',')
                        .Select(i => ConvertFunc(i)!);
    }

    /// <inheritdoc/>
    public string ToString(IEnumerable<T> value)
    {
        Func<T?, string> ConvertFunc;
        if (!value.Any())
        {
            // An empty sequence gives the empty string, never "{}".
            return string.Empty;
        }
        if(DataConverter is null && !DefaultConverter.CanConvert<T?>() && !IParsableHelper.SupportsIParsable<T>())
        {
            throw new Exception($"Can not convert from string to {typeof(T).Name}. Make sure {nameof(DataConverter)} is set.");
        }
        else if(DataConverter is null && DefaultConverter.CanConvert<T>())
        {
            ConvertFunc = (v) => DefaultConverter.ToString<T?>(v)!;
        }
        else if(DataConverter is null && IParsableHelper.SupportsIParsable<T>())
        {
            ConvertFunc = (v) => IParsableHelper.ToString(v!);
        }
        else
        {
            ConvertFunc = (v) => DataConverter!.ToString(v!);
        }

        return "{" + string.Join(",", value.Select(v => ConvertFunc(v))) + "}";
    }
}
