/*
 * Checks password encryption and that connect arguments survive two round trips: through a
 * shortcut file, with a space join and split, and directly as an array. Each test instance gets
 * its own random temp folder, which Dispose deletes.
 */
using BeldeRex.QuickSQL.Engine;
using Xunit;

namespace BeldeRex.QuickSQL.Tests.Library;

public sealed class ConnectInfoTests : IDisposable
{
    /// <summary>
    /// xUnit creates a new instance for each test, so every test gets a separate folder.
    /// </summary>
    private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

    public void Dispose() => Directory.Delete(dir, true);

    [Fact]
    public void PasswordDecryptsWithItsKeyAndLeavesPlainTextAsItIs()
    {
        string secret = Password.Encrypt("key", "geheim");
        Assert.NotEqual("geheim", secret);
        Assert.Equal("geheim", Password.Decrypt("key", secret));
        // A value that isn't an encrypted string comes back unchanged.
        Assert.Equal("plain-text", Password.Decrypt("key", "plain-text"));
    }

    [Fact]
    public void ShortcutCarriesTheConnectArgumentsBackToTheParser()
    {
        // FrmShortcut joins GetArguments with spaces; Program splits the link's arguments on spaces.
        var info = new CommandLineConnectInfo("MySQL", "127.0.0.1", "sa", "p@ss word", "shop");
        var exe = new FileInfo(Path.Combine(dir, "app", "BeldeRex.QuickSQL.exe"));
        var link = new FileInfo(Path.Combine(dir, "MySQL shop.lnk"));

        // The empty using block disposes the result at once, so the link is finished on disk
        // before it is read.
        using (ShortcutFile.CreateShortcut(link, exe, string.Join(" ", info.GetArguments()), exe.FullName, 2)) { }

        using var read = new ShortcutFile(link.FullName);
        Assert.Equal(exe.FullName, read.Path);
        // GetIconLocation returns the icon index and gives the icon path through its out
        // parameter.
        Assert.Equal(2, read.GetIconLocation(out string icon));
        Assert.Equal(exe.FullName, icon);
        var parsed = new CommandLineConnectInfo(read.Arguments.Split(' '));
        Assert.Equal(("MySQL", "127.0.0.1", "sa", "p@ss word", "shop"),
            (parsed.ServerType, parsed.Source, parsed.UserName, parsed.UserPassword, parsed.Database));
    }

    [Fact]
    public void ArgumentsParseAgainWithASourcePathContainingSpaces()
    {
        // Here the arguments go straight from GetArguments to the parser as an array, so a source
        // path with spaces must survive without any joining.
        var info = new CommandLineConnectInfo("SQLite", "/home/me/My Data/shop.db", "sa", "geheim", "main");

        var parsed = new CommandLineConnectInfo(info.GetArguments());

        Assert.Equal(("SQLite", "/home/me/My Data/shop.db", "sa", "geheim", "main"),
            (parsed.ServerType, parsed.Source, parsed.UserName, parsed.UserPassword, parsed.Database));
    }
}
