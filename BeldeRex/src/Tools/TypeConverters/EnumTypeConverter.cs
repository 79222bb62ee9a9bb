namespace BeldeRex.Tools.TypeConverters;

/// <summary>
/// Represents a <see cref="ITypeConverter{T}"/> where T is an Enumeration
/// </summary>
/// <typeparam name="Tenum"></typeparam>
public sealed class EnumTypeConverter<Tenum> : ITypeConverter<Tenum>
                                                    where Tenum : struct, Enum
{
    /// <inheritdoc/>
    public static Tenum FromString(string value) => (Tenum)Enum.Parse(typeof(Tenum), value);

    /// <inheritdoc/>
    public static string? ToString(Tenum value) => Enum.GetName(typeof(Tenum), value);

    /// <summary>
    /// This is the interface path. Non-strict mode parses case-insensitively and returns
    /// default(Tenum) on failure. The static FromString above always throws on bad input.
    /// </summary>
    Tenum ITypeConverter<Tenum>.FromString(string value)
    {
        // Enum.TryParse also accepts numeric strings, including values that are not defined
        // members.
        if (!Enum.TryParse(value, !Strict, out Tenum retEnum))
        {
            if (Strict)
            {
                throw new FormatException($"Could not convert from {value} to {typeof(Tenum).Name}.");
            }
        }
        return retEnum;
    }


    /// <summary>
    /// Enum.GetName returns null for a combination of flags or an undefined value, which are written
    /// as Enum.ToString writes them instead; Enum.TryParse reads both back.
    /// </summary>
    string ITypeConverter<Tenum>.ToString(Tenum value) => EnumTypeConverter<Tenum>.ToString(value) ?? value.ToString();

    Type ITypeConverter.DataType => typeof(Tenum);

    /// <summary>
    /// Gets od sets the strict mode of the <see cref="EnumTypeConverter{Tenum}"/>
    /// </summary>
    /// <remarks>
    /// If strict is true, exceptions will be thrown if invalid data is attempted to be converted
    /// </remarks>
    public bool Strict { get; set; } = true;
}
