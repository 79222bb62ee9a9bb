using System.Text;

namespace BeldeRex.Tools;

/// <summary>
/// Converts text to and from Base64, as UTF-8.
/// </summary>
public static class Base64Tools
{
    public static string StringToBase64(string value) => Convert.ToBase64String(Encoding.UTF8.GetBytes(value));

    /// <summary>
    /// Throws <see cref="FormatException"/> for text that is not Base64.
    /// </summary>
    public static string Base64ToString(string value) => Encoding.UTF8.GetString(Convert.FromBase64String(value));
}
