namespace BeldeRex.Tools.TypeConverters;

/// <summary>
/// Represents the <see cref="ITypeConverter{T}"/> for long values (8-bytes integer - 64bits)
/// </summary>
public class LongTypeConverter : ITypeConverter<long>
{
    /// <summary>
    /// Represents the underlying <see cref="Type"/> of the <see cref="LongTypeConverter"/>
    /// </summary>
    public Type DataType => typeof(long);

    /// <summary>
    /// Gets or sets the strict mode of the <see cref="LongTypeConverter"/>
    /// </summary>
    /// <remarks>
    /// If strict is true, exceptions will be thrown if invalid data is attempted to be converted
    /// </remarks>
    public bool Strict { get; set; } = true;

    /// <inheritdoc/>
    public long FromString(string value)
    {
        // In non-strict mode, unparsable or out-of-range text returns 0.
        if (!long.TryParse(value, out var valueLong) && Strict)
        {
            throw new FormatException($"Could not convert {value} to long");
        }
        return valueLong;
    }

    /// <inheritdoc/>
    public string ToString(long value) => value.ToString();
}
