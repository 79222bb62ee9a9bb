using BeldeRex.Tools;
using Xunit;

namespace BeldeRex.QuickSQL.Tests.Library;

public class EncrypterTests
{
    [Fact]
    public void EncryptedTextDecryptsWithTheSameSalt()
    {
        var encrypter = new Encrypter(Encrypter.EncryptionProvider.AES);
        string secret = encrypter.Encrypting("geheim", "salt1b");
        Assert.NotEqual("geheim", secret);
        Assert.Equal("geheim", encrypter.Decrypting(secret, "salt1b"));
    }
}
