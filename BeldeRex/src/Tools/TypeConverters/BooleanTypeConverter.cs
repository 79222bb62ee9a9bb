namespace BeldeRex.Tools.TypeConverters;

/// <summary>
/// Represents the <see cref="ITypeConverter{T}"/> for boolean values (true/false)
/// </summary>
public class BooleanTypeConverter : ITypeConverter<bool>
{

    /// <summary>
    /// Represents the underlying <see cref="Type"/> of the <see cref="BooleanTypeConverter"/>
    /// </summary>
    public Type DataType => typeof(bool);

    /// <summary>
    /// Gets or sets the strict mode of the <see cref="BooleanTypeConverter"/>
    /// </summary>
    /// <remarks>
    /// If strict is true, exceptions will be thrown if invalid data is attempted to be converted
    /// </remarks>
    public bool Strict { get; set; } = true;

    /// <inheritdoc/>
    public bool FromString(string value)
    {
        // TryParse sets this to false on failure, so non-strict mode returns false for unparsable
        // text.
        var valueBool = false;
        // bool.TryParse accepts only "True" or "False", ignoring case and surrounding whitespace.
        // It does not accept "1" or "yes".
        if (!bool.TryParse(value, out valueBool))
        {
            if (Strict)
            {
                throw new FormatException($"Could not convert '{value}' to boolean");
            }
        }
        return valueBool;
    }

    /// <inheritdoc/>
    public string ToString(bool value) => value.ToString();
}
