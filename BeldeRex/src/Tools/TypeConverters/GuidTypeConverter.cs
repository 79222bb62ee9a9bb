namespace BeldeRex.Tools.TypeConverters;

/// <summary>
/// Represents the <see cref="ITypeConverter{T}"/> for <see cref="Guid"/> values
/// </summary>
public sealed class GuidTypeConverter : ITypeConverter<Guid>
{
    /// <summary>
    /// Represents the underlying <see cref="Type"/> of the <see cref="GuidTypeConverter"/>
    /// </summary>
    public Type DataType => typeof(Guid);

    /// <summary>
    /// Gets or sets the string representation of the <see cref="Guid"/> 
    /// </summary>
    /// <remarks>
    /// This is passed to the method <see cref="Guid.ToString(string)"/> or is expected for <see cref="Guid.ParseExact(string, string)"/> to work properly
    /// </remarks>
    /// <see cref="Guid.ToString(string)"/>
    public string Format { get; set; } = "D";

    /// <summary>
    /// Gets or sets the strict mode of the <see cref="GuidTypeConverter"/>
    /// </summary>
    /// <remarks>
    /// If strict is true, exceptions will be thrown if invalid data is attempted to be converted
    /// </remarks>
    public bool Strict { get; set; } = true;

    /// <inheritdoc/>
    public Guid FromString(string value)
    {
        // Strict mode requires exactly the configured Format, for example "D" is 32 hex digits
        // with hyphens. Lenient mode accepts any standard Guid layout and maps failure to
        // Guid.Empty.
        if (Strict)
        {
            return Guid.ParseExact(value, Format);
        }
        else
        {
            if (Guid.TryParse(value, out var newGuid))
            {
                return newGuid;
            }
            else
            {
                return Guid.Empty;
            }
        }
    }

    /// <inheritdoc/>
    public string ToString(Guid value) => value.ToString(Format);
}
