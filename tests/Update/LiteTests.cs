using BeldeRex.QuickSQL.Engine.JalnoTra;
using System.IO;
using System.Text;
using Xunit;

namespace BeldeRex.QuickSQL.Tests.Update;

[Collection("UpdateServer")]
public class LiteTests(UpdateServer server)
{
    [Fact]
    public async Task NoUpdateWhenNoVersionIsNewer()
    {
        var app = Guid.NewGuid();
        server.AddInstaller(app, "1.2.0.0", $"{app}.exe", [1, 2, 3]);

        Assert.Null(await new Lite(app, "1.2.0.0").GetAppUpdateAsync());
    }

    [Fact]
    public async Task UnknownAppIsNotFound()
    {
        await Assert.ThrowsAsync<AppNotFoundException>(() => new Lite(Guid.NewGuid(), "1.0.0.0").GetAppUpdateAsync());
    }

    [Fact]
    public async Task NewestUpdateIsDownloadedWithItsChecksum()
    {
        var app = Guid.NewGuid();
        server.AddInstaller(app, "1.1.0.0", $"{app}-1.1.exe", Encoding.ASCII.GetBytes("old"));
        var content = Encoding.ASCII.GetBytes("installer 1.10");
        var installer = server.AddInstaller(app, "1.10.0.0", $"{app}-1.10.exe", content);
        File.SetLastWriteTimeUtc(installer, new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc));
        var lite = new Lite(app, "1.0.0.0");

        var update = await lite.GetAppUpdateAsync();
        Assert.Equal(new Version(1, 10, 0, 0), update.Version);
        Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc), update.Update.ToUniversalTime());

        var file = await lite.DownloadUpdateAsync(update);
        try
        {
            Assert.Equal(Path.Combine(Path.GetTempPath(), $"{app}-1.10.exe"), file);
            Assert.Equal(content, File.ReadAllBytes(file));
        }
        finally
        {
            File.Delete(file);
        }
    }

    [Fact]
    public async Task DownloadNotMatchingItsChecksumIsRefusedAndDeleted()
    {
        var app = Guid.NewGuid();
        var installer = server.AddInstaller(app, "2.0.0.0", $"{app}.exe", Encoding.ASCII.GetBytes("installer 2.0"));
        var lite = new Lite(app, "1.0.0.0");
        var update = await lite.GetAppUpdateAsync();
        // The file changes on the server after its checksum was told.
        File.WriteAllText(installer, "tampered");

        await Assert.ThrowsAsync<InvalidDataException>(() => lite.DownloadUpdateAsync(update));
        Assert.False(File.Exists(Path.Combine(Path.GetTempPath(), $"{app}.exe")));
    }
}
