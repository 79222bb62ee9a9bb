/*
 * Drives the backup plugin's windows on the window thread against AnsweringConnection servers.
 * Answer fakes two drives, plus a directory listing for any folder. TwoBackupSets adds a RESTORE
 * HEADERONLY reply on top of that. The tests check window texts per language, folder choice in the
 * server browser, the backup file name, which backup set a restore uses, and that a server error
 * ends in one error message. Dialogs that hold the thread are reached by clicking through
 * BeginInvoke and then awaiting.
 */
using System.Data;
using System.Data.Common;
using System.IO;
using System.Reflection;
using BeldeRex.MLI;
using BeldeRex.QuickSQL.Engine.Plugins;
using BeldeRex.QuickSQL.SQLServerBackup;
using Xunit;
using static BeldeRex.QuickSQL.Tests.Backup.BackupTestSupport;

namespace BeldeRex.QuickSQL.Tests.Backup;

[Collection(WindowsCollection.Name)]
public class BackupWindowTests
{
    /// <summary>xp_fixeddrives lists drive C; xp_dirtree lists a folder and a file in any folder.</summary>
    internal static DataTable Answer(string sql)
    {
        // Any text without xp_fixeddrives gets the listing: file 0 marks the folder Backup and
        // file 1 marks old.bak.
        var table = new DataTable();
        if (sql.Contains("xp_fixeddrives"))
        {
            table.Columns.Add("drive", typeof(string));
            table.Columns.Add("MB free", typeof(int));
            table.Rows.Add("C", 2048);
            table.Rows.Add("D", 512);
        }
        else
        {
            table.Columns.Add("subdirectory", typeof(string));
            table.Columns.Add("depth", typeof(int));
            table.Columns.Add("file", typeof(int));
            table.Rows.Add("Backup", 1, 0);
            table.Rows.Add("old.bak", 1, 1);
        }
        return table;
    }

    [Theory]
    [InlineData("English", "en-US", "Database backup", "Browse the server")]
    [InlineData("Nederlands", "nl-NL", "Databaseback-up", "Bladeren op de server")]
    public void PluginWindowsShowTheirTextsInTheChosenLanguage(string language, string culture, string backupTitle, string browserTitle)
    {
        RunSta(() =>
        {
            // The program's own language file of that name, from which its contract takes the name.
            var folder = NewTempFolder();
            var file = Path.Combine(folder, language + ".msel");
            File.WriteAllText(file, $";;mselang;langc;{culture}\n;;lng\n");
            var contract = PluginZipLoader.GetContract(new Languages(new FileInfo(file)), folder, folder, folder, false);
            var connection = new AnsweringConnection(Answer, "Shop");
            // The plugin gets its connection before Start. Stop runs in finally, so a failing
            // assert still ends the plugin.
            var plugin = new SQLServerBackupPlugin { Connection = connection };
            plugin.Start(contract);
            var browser = new FrmServerBrowser(connection, PluginLanguages(language), BrowserSelectionType.FolderSelect);
            browser.Show();
            try
            {
                var form = plugin.Forms.Single();
                Assert.Equal(backupTitle, form.Text);
                Assert.Equal(browserTitle, browser.Text);
                // Checked across every nested control of both windows, not only the two titles.
                Assert.DoesNotContain(AllControls(form).Concat(AllControls(browser)), c => c.Text.StartsWith("%"));
            }
            finally
            {
                browser.Close();
                plugin.Stop();
            }
        });
    }

    [Fact]
    public void FolderChosenInTheServerTreeBecomesTheSelectedPath()
    {
        RunSta(() =>
        {
            var connection = new AnsweringConnection(Answer);
            using var browser = new FrmServerBrowser(connection, PluginLanguages("English"), BrowserSelectionType.FolderSelect);
            browser.Show();
            var tree = Find<TreeView>(browser, "tVServer");
            // The two root nodes are the drives C and D from xp_fixeddrives.
            PumpUntil(() => tree.Nodes.Count == 2);

            tree.Nodes[0].Expand();
            // The wait holds until the child node carries a Tag, not just until it exists.
            PumpUntil(() => tree.Nodes[0].Nodes.Count == 1 && tree.Nodes[0].Nodes[0].Tag != null);
            tree.SelectedNode = tree.Nodes[0].Nodes[0];
            Find<Button>(browser, "btnOK").PerformClick();

            // The file old.bak is left out of a folder choice.
            Assert.Equal("Backup", tree.Nodes[0].Nodes[0].Text);
            // The listing was asked for with depth 1 and files included. Leaving old.bak out is
            // therefore the browser's doing, not the server's.
            Assert.Contains(@"EXEC master..xp_dirtree 'C:\', 1, 1", connection.Sent);
            Assert.Equal(DialogResult.OK, browser.DialogResult);
            Assert.Equal(@"C:\Backup", browser.SelectedPath);
        });
    }

    [Fact]
    public void BackupFileNameIsBuiltFromTheChosenDatabase()
    {
        RunSta(() =>
        {
            // Shop and Stock are offered. Index 1 selects Stock, and the name follows it with
            // today's date as yyyy_MM_dd.
            using var form = new FrmDatabaseExport(PluginLanguages("English"), new AnsweringConnection(Answer, "Shop", "Stock"));

            Find<ComboBox>(form, "cmbDatabases").SelectedIndex = 1;

            Assert.Equal($"Stock_{DateTime.Today:yyyy_MM_dd}.bak", Find<TextBox>(form, "txtFilename").Text);
        });
    }

    /// <summary>RESTORE HEADERONLY finds two backup sets of Shop, appended one after the other.</summary>
    static DataTable TwoBackupSets(string sql)
    {
        // Only the header query gets the two rows; every other text falls back to Answer.
        if (!sql.StartsWith("RESTORE HEADERONLY"))
            return Answer(sql);
        var table = new DataTable();
        table.Columns.Add("DatabaseName", typeof(string));
        table.Columns.Add("Position", typeof(short));
        // Positions 1 and 2 are the two sets in file order. The restore test expects FILE = 2 from
        // them.
        table.Rows.Add("Shop", (short)1);
        table.Rows.Add("Shop", (short)2);
        return table;
    }

    /// <summary>
    /// DbException itself is abstract, so this concrete subclass carries the message the windows
    /// should show.
    /// </summary>
    sealed class ServerError(string message) : DbException(message);

    /// <summary>Clicks the button once the test awaits, as its dialogs and messages hold the thread.</summary>
    static void Click(Control button)
        => button.BeginInvoke(new Action(() => typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(button, [EventArgs.Empty])));

    /// <summary>Opens the server browser of the restore page and picks the file old.bak in C.</summary>
    static async Task OpenBackupFile(FrmDatabaseExport form)
    {
        Click(Find<Control>(form, "sBOpenFile"));
        FrmServerBrowser? browser = null;
        // The browser is opened by the click, so it is found among the visible open forms. The
        // lambda keeps the match for the steps below.
        await Ui.Until(() => (browser = Application.OpenForms.OfType<FrmServerBrowser>().FirstOrDefault(f => f.Visible)) is not null);
        var tree = Find<TreeView>(browser!, "tVServer");
        await Ui.Until(() => tree.Nodes.Count == 2);
        tree.Nodes[0].Expand();
        // Here both entries are expected under C, and the second, old.bak, is picked. The final
        // wait covers both the file box and the restore database box.
        await Ui.Until(() => tree.Nodes[0].Nodes.Count == 2 && tree.Nodes[0].Nodes[1].Tag != null);
        tree.SelectedNode = tree.Nodes[0].Nodes[1];
        Find<Button>(browser!, "btnOK").PerformClick();
        await Ui.Until(() => Find<TextBox>(form, "txtBackupFile").Text == @"C:\old.bak" && Find<ComboBox>(form, "cmbDBRestore").Text == "Shop");
    }

    [Fact]
    public void RestoreTakesTheNewestBackupSetOfTheFile() => Ui.Run(async () =>
    {
        var connection = new AnsweringConnection(TwoBackupSets, "Shop");
        using var form = new FrmDatabaseExport(PluginLanguages("English"), connection);
        form.Show();

        await OpenBackupFile(form);
        Click(Find<Button>(form, "btnRestore"));

        Assert.Equal("The restore is complete.", await Messages.Answer(DialogResult.OK));
        // Of the two sets the restore takes the higher position, so FILE = 2 appears in the last
        // command sent.
        Assert.Contains(@"RESTORE DATABASE [Shop] FROM  DISK = N'C:\old.bak' WITH  FILE = 2,", connection.Sent.Last());
    });

    [Fact]
    public void FailedBackupAndRestoreShowTheServerErrorAndNoCompletion() => Ui.Run(async () =>
    {
        // Texts containing " DATABASE ", as in BACKUP DATABASE and RESTORE DATABASE, throw. The
        // header query and the listings still answer, so opening the file works.
        var connection = new AnsweringConnection(sql => sql.Contains(" DATABASE ") ? throw new ServerError("Access is denied.") : TwoBackupSets(sql), "Shop");
        using var form = new FrmDatabaseExport(PluginLanguages("English"), connection);
        form.Show();
        var backup = Find<Button>(form, "btnBackup");
        var restore = Find<Button>(form, "btnRestore");
        // A visible form whose type is declared inside MessageBox counts as an open message box.
        bool MessageShown() => Application.OpenForms.Cast<Form>().Any(f => f.Visible && f.GetType().DeclaringType == typeof(MessageBox));

        Find<TextBox>(form, "txtFolder").Text = @"C:\Backup";
        Click(backup);
        Assert.Equal("Access is denied.", await Messages.Answer(DialogResult.OK));
        await Ui.Until(() => backup.Enabled);
        // Once the one message is answered and the button is enabled again, no second message,
        // such as a completion notice, may be open.
        Assert.False(MessageShown());

        await OpenBackupFile(form);
        Click(restore);
        Assert.Equal("Access is denied.", await Messages.Answer(DialogResult.OK));
        await Ui.Until(() => restore.Enabled);
        Assert.False(MessageShown());
    });
}
