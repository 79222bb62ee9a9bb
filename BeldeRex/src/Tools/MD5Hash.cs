using System.Security.Cryptography;
using System.Text;

namespace BeldeRex.Tools;

public static class MD5Hash
{
    /// <summary>
    /// The MD5 hash of the UTF-8 text, as 32 lower-case hexadecimal characters.
    /// </summary>
    public static string TextToMd5(string text)
    {
        using MD5 md5 = MD5.Create();
        return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
    }
}
