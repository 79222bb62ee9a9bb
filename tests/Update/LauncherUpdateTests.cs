using BeldeRex.MLI;
using BeldeRex.QuickSQL.Engine;
using BeldeRex.QuickSQL.Engine.Plugins;
using Xunit;

namespace BeldeRex.QuickSQL.Tests.Update;

/// <summary>
/// "Check for updates" on the start screen against the stand-in update server, as a user answers
/// its messages.
/// </summary>
[Collection(WindowsCollection.Name)]
public class LauncherUpdateTests : IClassFixture<UpdateServer>
{
    static readonly Version current = ApplicationInformation.ApplicationVersion;
    readonly UpdateServer server;

    /// <summary>
    /// Each test starts with no installer of the program on the server.
    /// </summary>
    public LauncherUpdateTests(UpdateServer server)
    {
        this.server = server;
        string app = Path.Combine(server.Root, ApplicationInformation.Guid.ToString());
        if (Directory.Exists(app))
            Directory.Delete(app, true);
    }

    [Theory]
    [InlineData(false, "updnf")]
    [InlineData(true, "noupd")]
    public void CheckWithoutNewerVersionIsTold(bool known, string message)
    {
        if (known)
            server.AddInstaller(ApplicationInformation.Guid, current.ToString(), "current.exe", [1]);

        Check(async (launcher, lng) =>
        {
            Assert.Equal(lng[message, false], await Messages.Answer(DialogResult.OK));

            Assert.False(launcher.IsDisposed);
            Assert.Equal(StartOption.Exit, launcher.Result.StartOption);
        });
    }

    [Fact]
    public void NewestUpdateIsDownloadedAndReturnedForInstalling()
    {
        // 1.10 is newer than 1.9, though not as text.
        Version newest = new(current.Major, current.Minor + 10, 0, 0);
        server.AddInstaller(ApplicationInformation.Guid, new Version(current.Major, current.Minor + 9, 0, 0).ToString(), "setup-9.exe", [9]);
        string installer = server.AddInstaller(ApplicationInformation.Guid, newest.ToString(), "setup-10.exe", [1, 0]);
        File.SetLastWriteTimeUtc(installer, new DateTime(2024, 5, 6, 12, 0, 0, DateTimeKind.Utc));

        Check(async (launcher, lng) =>
        {
            Assert.Equal(lng["updav", new ReplaceRule("%1", newest.ToString()), new ReplaceRule("%2", new DateTime(2024, 5, 6).ToShortDateString())],
                await Messages.Answer(DialogResult.Yes));

            await Ui.Until(() => launcher.IsDisposed);
            Assert.Equal(StartOption.InstallUpdate, launcher.Result.StartOption);
            Assert.Equal(File.ReadAllBytes(installer), File.ReadAllBytes(launcher.Result.FileName!));
            File.Delete(launcher.Result.FileName!);
        });
    }

    [Fact]
    public void DownloadNotMatchingItsChecksumIsRefused()
    {
        string installer = server.AddInstaller(ApplicationInformation.Guid, new Version(current.Major + 1, 0).ToString(), "setup-bad.exe", [1, 2]);

        Check(async (launcher, lng) =>
        {
            // The file changes on the server after its checksum was told.
            await Messages.Answer(DialogResult.Yes, () => File.WriteAllText(installer, "tampered"));

            Assert.Equal(lng["updmd5", false], await Messages.Answer(DialogResult.OK));
            Assert.False(launcher.IsDisposed);
            Assert.Equal(StartOption.Exit, launcher.Result.StartOption);
            Assert.False(File.Exists(Path.Combine(Path.GetTempPath(), "setup-bad.exe")));
        });
    }

    /// <summary>
    /// Shows the start screen in English, clicks "Check for updates" and runs <paramref name="act"/>.
    /// </summary>
    void Check(Func<FrmLauncher, Languages, Task> act)
    {
        QuickSQLHelper helper = TestProgram.Helper(new(Path.Combine(server.Root, "quicksql.set")) { UseSystemCulture = false });

        Ui.Run(async () =>
        {
            using FrmLauncher launcher = new(helper, new PluginZipLoader(new DirectoryInfo(server.Root), server.Root));
            launcher.Show();
            // Posted, so the test goes on while a message box is shown.
            launcher.BeginInvoke(new Action(launcher.Controls.OfType<Button>().Single(b => b.Name == "btnCheckUpdate").PerformClick));
            await act(launcher, helper.LanguagesObject);
            launcher.Close();
        });
    }
}
