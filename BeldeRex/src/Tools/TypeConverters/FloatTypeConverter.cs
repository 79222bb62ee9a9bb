namespace BeldeRex.Tools.TypeConverters;

/// <summary>
/// Represents the <see cref="ITypeConverter{T}"/> for float values (4-bytes floats - 32bits)
/// </summary>
public class FloatTypeConverter : ITypeConverter<float>
{

    /// <summary>
    /// Represents the underlying <see cref="Type"/> of the <see cref="FloatTypeConverter"/>
    /// </summary>
    public Type DataType => typeof(float);

    /// <summary>
    /// Gets or sets the strict mode of the <see cref="FloatTypeConverter"/>
    /// </summary>
    /// <remarks>
    /// If strict is true, exceptions will be thrown if invalid data is attempted to be converted
    /// </remarks>
    public bool Strict { get; set; } = true;


    /// <inheritdoc/>
    public float FromString(string value)
    {
        // On failure in non-strict mode, TryParse leaves valueFloat at 0.
        if (!float.TryParse(value, out var valueFloat) && Strict)
        {
            throw new FormatException($"Could not convert '{value}' to float");
        }
        return valueFloat;
    }

    /// <inheritdoc/>
    public string ToString(float value) => value.ToString();
}
