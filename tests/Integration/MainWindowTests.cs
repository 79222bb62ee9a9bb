/*
 * Integration tests that drive the program against a MySQL fixture in two ways. The first starts
 * the program as a separate process with command-line connect arguments, then polls the saved
 * connections XML beside its settings file until a connection entry can be read. The second builds
 * the main form in-process on the UI thread, gives it a fixture connection and clicks a tools
 * plugin menu item, answering the message box that the click raises.
 */
using System.Xml;
using BeldeRex.QuickSQL.Engine;
using BeldeRex.QuickSQL.Engine.Plugins;
using BeldeRex.QuickSQL.Tests.MySQL;
using BeldeRex.QuickSQL.Tests.ProgramTests;
using Xunit;

namespace BeldeRex.QuickSQL.Tests.Integration;

/// <summary>
/// The MySQL connection and the tool plugins in the main window, against the MariaDB of .ci/mariadb.
/// </summary>
[Collection(WindowsCollection.Name)]
public class MainWindowTests(MySqlPluginFixture mySql) : IClassFixture<MySqlPluginFixture>
{
    [Fact]
    public void CommandLineConnectsToMySqlAndSavesTheConnection()
    {
        using QuickSQLProcess program = new();
        // The user's own plugins folder, beside the documents.
        string plugins = Directory.CreateDirectory(Path.Combine(program.DocumentsFolder, "Plugins")).FullName;
        // The plugin zip comes from the test's output folder, so the -t argument below can name it
        // by file name alone.
        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MySQL.zip"), Path.Combine(plugins, "MySQL.zip"));
        string saved = Path.Combine(Path.GetDirectoryName(program.SettingsFile)!, "connections.xml");

        program.Start("-t", "MySQL.zip", "-s", MySqlPluginFixture.Server, "-u", MySqlPluginFixture.User,
            "-p", MySqlPluginFixture.Password, "-d", MySqlPluginFixture.Database);

        // Waits for a window whose title matches this pattern before it looks for the saved file.
        program.WaitForWindow(" - BeldeRex QuickSQL$");
        XmlDocument doc = new();
        // The file may be read while the program is still writing it.
        for (int i = 0; i < 100 && !TryLoad(doc, saved); i++)
            Thread.Sleep(200);
        Assert.Equal(MySqlPluginFixture.Database, doc.SelectSingleNode("savedConnections/connection/database")?.InnerText);
        Assert.Equal("MySql Server", doc.SelectSingleNode("savedConnections/connection/profile")?.InnerText);
    }

    /// <summary>
    /// Returns true only when the file parses and holds a connection element. A missing,
    /// half-written or malformed file gives false instead of throwing, so the polling loop can
    /// retry.
    /// </summary>
    private static bool TryLoad(XmlDocument doc, string file)
    {
        try
        {
            doc.Load(file);
            return doc.SelectSingleNode("savedConnections/connection") is not null;
        }
        catch (Exception ex) when (ex is IOException or XmlException)
        {
            return false;
        }
    }

    [Fact]
    public void ToolsMenuRefusesTheSqlServerBackupOnAMySqlConnection()
    {
        // A fresh folder per run keeps this test's settings and extracted plugins apart from other
        // runs.
        string folder = Path.Combine(Path.GetTempPath(), "quicksql-test-" + Guid.NewGuid().ToString("N"));
        QuickSQLHelper helper = TestProgram.Helper(TestProgram.Settings(folder));
        // Plugins are extracted under the temp folder and read from the Plugins folder next to the
        // test binaries.
        PluginZipLoader loader = new(new DirectoryInfo(Path.Combine(folder, "extract")), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins"));

        Ui.Run(async () =>
        {
            using FrmQuickSQL form = new(helper, loader, null, string.Empty);
            form.Show();
            var tools = form.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Name == "mnuTools");
            ToolStripMenuItem? backup = null;
            // The backup item may not be in the Tools menu right after Show, so the test polls
            // until it exists; backup is assigned inside the lambda.
            await Ui.Until(() => (backup = tools.DropDownItems.OfType<ToolStripMenuItem>().FirstOrDefault(i => i.Text == "SQL Server backup")) is not null);
            form.DatabaseConnect = mySql.NewConnection();

            // Posted, so the test goes on while the message box is shown.
            form.BeginInvoke(new Action(backup!.PerformClick));

            // Messages.Answer closes the box with OK and hands back its text.
            Assert.Equal("Unsupported database connection type supplied", await Messages.Answer(DialogResult.OK));
            // The refused click must leave the item unchecked.
            Assert.False(backup.Checked);
            form.Close();
        });
    }
}
