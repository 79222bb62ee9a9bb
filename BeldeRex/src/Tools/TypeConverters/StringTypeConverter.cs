namespace BeldeRex.Tools.TypeConverters;

/// <summary>
/// Represents the <see cref="ITypeConverter{T}"/> for <see cref="string"/> values
/// </summary>
public class StringTypeConverter : ITypeConverter<string>
{
    /// <summary>
    /// Represents the underlying <see cref="Type"/> of the <see cref="StringTypeConverter"/>
    /// </summary>
    public Type DataType => typeof(string);

    /// <summary>
    /// Gets or sets the strict mode of the <see cref="StringTypeConverter"/>
    /// </summary>
    /// <remarks>
    /// If strict is true, exceptions will be thrown if invalid data is attempted to be converted
    /// </remarks>
    public bool Strict { get; set; } = true;

    /// <inheritdoc/>
    public string FromString(string value)
    {
        // Values are stored Base64-encoded. Non-strict mode falls back to the raw text when
        // decoding fails.
        try
        {
            return Base64Tools.Base64ToString(value);
        }
        catch (Exception ex)
        {
            if (!Strict)
            {
                return value;
            }
            throw new FormatException($"Could not convert {value} to string from Base64.", ex);
        }
    }

    /// <inheritdoc/>
    public string ToString(string value) => Base64Tools.StringToBase64(value);
}
