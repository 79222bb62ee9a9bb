/*
 * Checks three small rules: how a server folder's Path is joined from its chain of parents, how
 * the server browser's indexer matches a drive, and the frame order of a sprite that plays back
 * and forth.
 */
using BeldeRex.Imaging;
using BeldeRex.QuickSQL.SQLServerBackup;
using BeldeRex.QuickSQL.SQLServerBackup.Data;
using Xunit;

namespace BeldeRex.QuickSQL.Tests.Backup;

public class BackupRuleTests
{
    [Fact]
    public void FolderPathIsTheParentPathAndNameJoinedByOneBackslash()
    {
        var data = new XpDirtree(new XpFixedDrives { Name = "C" }) { Name = "Data" };

        Assert.Equal(@"C:\Data\Backup", new XpDirtree(data) { Name = "Backup" }.Path);
    }

    [Fact]
    public async Task DriveIndexerFindsTheDriveByItsLetter()
    {
        var browser = new ServerBrowser(new AnsweringConnection(BackupWindowTests.Answer));
        await browser.LoadDrivesAsync();

        // The indexer takes a path such as D:\ and matches drive D. E is not among the listed
        // drives C and D, so it gives null.
        Assert.Equal("D", browser[@"D:\"].Name);
        Assert.Null(browser["E"]);
    }

    [Fact]
    public void BackAndForthPlaysTheFramesForwardThenBackward()
    {
        using var strip = new Bitmap(16, 48);
        var sprite = new AnimSprite(strip, 16) { Style = SpriteStyle.BackAndForth };
        var frames = new List<int>();

        // The 16x48 strip cut at 16 holds three frames. From frame 0 the index climbs to 2, turns
        // back to 0 and climbs again.
        for (int i = 0; i < 5; i++)
        {
            sprite.NextFrame();
            frames.Add(sprite.ActiveFrameIndex);
        }

        Assert.Equal([1, 2, 1, 0, 1], frames);
    }
}
