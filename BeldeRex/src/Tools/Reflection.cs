using BeldeRex.MLI;

namespace BeldeRex.Tools;

public static class Reflection
{
    /// <summary>
    /// The underlying type of a <see cref="Nullable{T}"/>, otherwise the type itself.
    /// </summary>
    public static Type GetOriginalType<T>() => GetOriginalType(typeof(T));

    public static Type GetOriginalType(Type type) => GetOriginalType(type, out _);

    public static Type GetOriginalType(Type type, out bool isNullable)
    {
        Type underlying = Nullable.GetUnderlyingType(type);
        isNullable = underlying is not null;
        return underlying ?? type;
    }

    /// <summary>
    /// Loads the language of the system culture when the setting follows it, otherwise the setting's
    /// culture; falls back to en-US when that language is not found.
    /// </summary>
    public static void LoadLanguageFromSetting(Languages languages, ILanguageSetting setting)
    {
        const string fallback = "en-US";

        if (setting.UseSystemCulture)
        {
            languages.LoadFromCurrentCulture(fallback);
            return;
        }

        try
        {
            languages.FromCultureName(setting.CultureName);
        }
        catch (Exception)
        {
            languages.FromCultureName(fallback);
        }
    }
}
