namespace BeldeRex.Tools.TypeConverters;

/// <summary>
/// Represents the <see cref="ITypeConverter{T}"/> for double values (8-bytes floats - 64bits)
/// </summary>
public sealed class DoubleTypeConverter : ITypeConverter<double>
{
    /// <summary>
    /// Represents the underlying <see cref="Type"/> of the <see cref="DoubleTypeConverter"/>
    /// </summary>
    public Type DataType => typeof(double);

    /// <summary>
    /// Gets or sets the strict mode of the <see cref="DoubleTypeConverter"/>
    /// </summary>
    /// <remarks>
    /// If strict is true, exceptions will be thrown if invalid data is attempted to be converted
    /// </remarks>
    public bool Strict { get; set; } = true;

    /// <inheritdoc/>
    public double FromString(string value)
    {
        // Parses with the current culture, so the stored text must match the culture used by
        // ToString.
        if (!double.TryParse(value, out var valueDouble))
        {
            if (Strict)
            {
                throw new FormatException($"Could not convert {value} to double.");
            }
            // In non-strict mode bad input becomes NaN rather than 0, so callers can tell it apart
            // from a real zero.
            valueDouble = double.NaN;
        }
        return valueDouble;
    }

    /// <inheritdoc/>
    public string ToString(double value) => value.ToString();
}
