namespace BeldeRex.Tools.TypeConverters;

/// <summary>
/// Static class for easy access to CommonTypeConverters
/// </summary>
public static class ConverterHelper
{
    /// <summary>
    /// Creates a new <see cref="GuidTypeConverter{T}"/> if T is a <see cref="Guid"/>
    /// </summary>
    /// <typeparam name="T">Requested type</typeparam>
    /// <returns></returns>
    public static ITypeConverter<T> GuidTypeConverter<T>()
    {
        // The double cast through object is needed because the compiler cannot convert
        // GuidTypeConverter to ITypeConverter<T> directly.
        if (typeof(T) == typeof(Guid))
        {
            return (ITypeConverter<T>)(object)(new GuidTypeConverter());
        }

        throw new ArgumentException(@"Specified type TEnum is not Guid.", @"T");
    }

    /// <summary>
    /// Creates a new <see cref="EnumTypeConverter{Tenum}"/> if T is a <see cref="Enum"/>
    /// </summary>
    /// <typeparam name="T">Requested type</typeparam>
    /// <returns></returns>
    public static ITypeConverter<T> EnumTypeConverter<T>()
    {
        if (typeof(T).IsEnum)
        {
            //Using reflection here instead of having a case for every single possible enum
            var converterType = typeof(EnumTypeConverter<>);
            // T cannot satisfy the struct, Enum constraint at compile time here, so the closed
            // generic type is built at runtime instead.
            var closedConverterType = converterType.MakeGenericType(typeof(T));
            return (ITypeConverter<T>)Activator.CreateInstance(closedConverterType)!;
        }

        throw new ArgumentException(@"Specfied type TEnum is not an Enum", @"T");
    }

}
