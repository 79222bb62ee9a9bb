using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace BeldeRex.Tools;

/// <summary>
/// Encrypts text with a key derived from a salt text; the result is Base64 holding the IV and the
/// cipher text.
/// </summary>
public class Encrypter
{
    public enum EncryptionProvider
    {
        AES,
    }

    private static readonly byte[] derivationSalt = Encoding.UTF8.GetBytes("BeldeRex.Tools.Encrypter");

    /// <summary>
    /// AES is the only provider.
    /// </summary>
    public Encrypter(EncryptionProvider provider) { }

    private static SymmetricAlgorithm Create(string salt)
    {
        SymmetricAlgorithm algorithm = Aes.Create();
        using Rfc2898DeriveBytes keyBytes = new(salt, derivationSalt, 1000);
        algorithm.Key = keyBytes.GetBytes(algorithm.KeySize / 8);
        return algorithm;
    }

    public string Encrypting(string text, string salt)
    {
        using SymmetricAlgorithm algorithm = Create(salt);
        algorithm.GenerateIV();
        byte[] plain = Encoding.UTF8.GetBytes(text);
        using ICryptoTransform encryptor = algorithm.CreateEncryptor();
        byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
        return Convert.ToBase64String([.. algorithm.IV, .. cipher]);
    }

    /// <summary>
    /// Throws when the text is not Base64, too short, or does not decrypt with this salt.
    /// </summary>
    public string Decrypting(string text, string salt)
    {
        byte[] data = Convert.FromBase64String(text);
        using SymmetricAlgorithm algorithm = Create(salt);
        int ivLength = algorithm.BlockSize / 8;
        if (data.Length <= ivLength)
            throw new CryptographicException("The text is not encrypted.");
        algorithm.IV = data.Take(ivLength).ToArray();
        using ICryptoTransform decryptor = algorithm.CreateDecryptor();
        return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, ivLength, data.Length - ivLength));
    }
}
