namespace BeldeRex.Tools.TypeConverters;

/// <summary>
/// Represents the <see cref="ITypeConverter{T}"/> for <see cref="int"/> data values
/// </summary>
public class IntTypeConverter : ITypeConverter<int>
{
    /// <summary>
    /// Represents the underlying <see cref="Type"/> of the <see cref="IntTypeConverter"/>
    /// </summary>
    public Type DataType => typeof(int);

    /// <summary>
    /// Gets or sets the strict mode of the <see cref="IntTypeConverter"/>
    /// </summary>
    /// <remarks>
    /// If strict is true, exceptions will be thrown if invalid data is attempted to be converted
    /// </remarks>
    public bool Strict { get; set; } = true;

    /// <inheritdoc/>
    public int FromString(string value)
    {
        // In non-strict mode, unparsable or out-of-range text returns 0.
        if (!int.TryParse(value, out var valueInt) && Strict)
        {
            throw new FormatException($"Could not convert '{value}' to int.");
        }
        return valueInt;
    }

    /// <inheritdoc/>
    public string ToString(int value) => value.ToString();
}
