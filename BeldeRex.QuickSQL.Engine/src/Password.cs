/*
 * Encrypts and decrypts stored passwords with AES through the static Encrypt and Decrypt. Each
 * call creates a short-lived instance that holds the key and is disposed on return. Both calls
 * derive the salt from the key in the same way, so Decrypt with the same key reverses Encrypt.
 */
using BeldeRex.Tools;

namespace BeldeRex.QuickSQL.Engine;

internal class Password : IDisposable
{
    private string key;

    public Password(string key)
    {
        if (CheckKey(key))
        {
            this.key = key;
        }
    }

    private string Encrypt(string password)
    {
        // The salt is five characters of the key's MD5 text taken from offset 2, plus "b";
        // DecryptPassword takes the same range.
        string salt = MD5Hash.TextToMd5(key).Substring(2, 5) + "b";
        return new Encrypter(Encrypter.EncryptionProvider.AES).Encrypting(password, salt);
    }

    public static string Encrypt(string key, string password)
    {
        if (CheckKey(key))
        {
            using Password pd = new(key);
            return pd.Encrypt(password);
        }
        return string.Empty;
    }

    private static bool CheckKey(string key)
    {
        if (string.IsNullOrWhiteSpace(key))
        {
            // A null, empty or blank key throws, so no encryption or decryption runs without a
            // key.
            throw new ArgumentNullException(nameof(key), "The key to encrypt the password with is required");
        }
        return true;
    }

    public static string Decrypt(string key, string encryptedPassword)
    {
        if (CheckKey(key))
        {
            using Password pd = new(key);
            return pd.DecryptPassword(encryptedPassword);
        }
        return string.Empty;
    }

    private string DecryptPassword(string password)
    {
        try
        {
            string salt = MD5Hash.TextToMd5(key)[2..7] + "b";
            return new BeldeRex.Tools.Encrypter(BeldeRex.Tools.Encrypter.EncryptionProvider.AES).Decrypting(password, salt);
        }
        catch
        {
            // On any failure the input is returned as it is, so a value that isn't encrypted
            // passes through unchanged.
            return password;
        }
    }

    #region IDisposable

    private bool disposedValue;

    protected virtual void Dispose(bool disposing)
    {
        if (!disposedValue)
        {
            if (disposing)
            {
                // Drops the key reference so the disposed instance no longer holds it.
                key = null!;
            }

            disposedValue = true;
        }
    }

    public void Dispose()
    {
        // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
        Dispose(disposing: true);
    }
    #endregion
}
