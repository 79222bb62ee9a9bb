/*
 * Runs the main window's server explorer against the test server through the MySQL plugin zip. It
 * also checks two SQL Server connection rules against an AnsweringConnection. ExplorerFixture
 * copies MySQL.zip into its own Plugins folder once for the class and removes that folder only
 * when the app domain unloads. Run builds the window from test settings, connects with
 * command-line style info, creates the explorer_items table and explorer_view view, and hands the
 * window to the test. The window tests move and click the real mouse with xdotool, read private
 * fields by reflection and wait with Ui.Until.
 */
using System.Data;
using System.Diagnostics;
using System.Reflection;
using BeldeRex.Controls;
using BeldeRex.QuickSQL.Engine;
using BeldeRex.QuickSQL.Engine.Plugins;
using BeldeRex.QuickSQL.Engine.UI;
using BeldeRex.QuickSQL.Shared.Connection;
using BeldeRex.QuickSQL.Tests.Backup;
using BeldeRex.QuickSQL.Tests.MySQL;
using Xunit;

namespace BeldeRex.QuickSQL.Tests.Explorer;

/// <summary>
/// The MySQL plugin zip in a Plugins folder of its own, loaded once for the explorer tests.
/// </summary>
public sealed class ExplorerFixture : IDisposable
{
    public string Folder { get; } = Path.Combine(Path.GetTempPath(), "quicksql-explorer-" + Guid.NewGuid().ToString("N"));
    public PluginZipLoader Loader { get; }

    public ExplorerFixture()
    {
        string plugins = Directory.CreateDirectory(Path.Combine(Folder, "Plugins")).FullName;
        // The zip is taken from the test output folder.
        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MySQL.zip"), Path.Combine(plugins, "MySQL.zip"));
        Loader = new(new DirectoryInfo(Path.Combine(Folder, "extract")), plugins);
    }

    /// <summary>
    /// As <see cref="MySqlPluginFixture"/>: the folder of a loaded plugin stays until the tests end.
    /// </summary>
    public void Dispose()
        => AppDomain.CurrentDomain.DomainUnload += (s, e) => { try { Directory.Delete(Folder, true); } catch (IOException) { } };
}

/// <summary>
/// The server explorer of the main window against MariaDB, connected as the command line connects
/// (-t MySQL.zip), driven with the mouse and keys through xdotool.
/// </summary>
[Collection(WindowsCollection.Name)]
public class ExplorerTests(ExplorerFixture fixture) : IClassFixture<ExplorerFixture>
{
    [Fact]
    public void ExplorerListsTheTablesAndViewsOfAnOpenedDatabase() => Run(NewSettings(), async form =>
    {
        var tree = Get<TreeView>(form, "tvTables");
        // Run opens this database on connect, so its node is already expanded. Nodes[0] holds the
        // tables, and Nodes[1], tagged VWTAG, holds the views.
        TreeNode current = tree.Nodes[MySqlPluginFixture.Database];
        Assert.True(current.IsExpanded);
        Assert.Contains("explorer_items", Names(current.Nodes[0]));
        Assert.DoesNotContain("explorer_view", Names(current.Nodes[0]));
        Assert.Equal("VWTAG", current.Nodes[1].Tag);
        Assert.Contains("explorer_view", Names(current.Nodes[1]));

        TreeNode other = tree.Nodes["mysql"];
        other.Expand();
        // Another database expands into the same two groups, and expanding it leaves the
        // connection on the test database.
        Assert.Equal(["Tables", "Views"], Names(other));
        Assert.Contains("db", Names(other.Nodes[0]));
        Assert.Equal(MySqlPluginFixture.Database, form.DatabaseConnect!.Database);
        await Task.CompletedTask;
    });

    /// <summary>A SQL Server connection whose server answers with the table answer gives.</summary>
    static DCSqlServer SqlServer(AnsweringConnection server)
    {
        // Reflection puts in the fake server's DbConnection, so every command this DCSqlServer
        // makes is answered and recorded by it.
        DCSqlServer connection = new(() => false, "server");
        typeof(DatabaseConnectBase).GetProperty(nameof(connection.Connection))!.SetValue(connection, server.Connection);
        return connection;
    }

    static DataTable Rows(string[] columns, params object[][] rows)
    {
        // Columns added by name alone are string columns, so every row value is stored as a
        // string.
        DataTable table = new();
        foreach (string column in columns)
            table.Columns.Add(column);
        foreach (object[] row in rows)
            table.Rows.Add(row);
        return table;
    }

    [Fact]
    public void SqlServerListsATableAndAViewOfOneNameInTwoSchemas()
    {
        // Orders comes back twice, as table U and as view V. The keys hold it once, so the result
        // is two names.
        var tables = SqlServer(new(sql => Rows(["name", "type"], ["Orders", "U "], ["Orders", "V "], ["Stock", "U "]))).GetTablesInDatabase("Shop", true);

        Assert.Equal(["Orders", "Stock"], tables.Keys);
    }

    [Fact]
    public void SqlServerStaysOnItsDatabaseWhenTheChosenOneDoesNotExist()
    {
        // HAS_DBACCESS answering NULL stands for a database that does not exist.
        AnsweringConnection server = new(sql => Rows(["Access"], [DBNull.Value]));
        CatchingContext context = new();
        var previous = SynchronizationContext.Current;
        // Work posted to the current context during the call goes to the catching context, whose
        // Thrown must stay null. The previous context is restored in finally.
        SynchronizationContext.SetSynchronizationContext(context);
        try
        {
            SqlServer(server).ConnectToDatabase("Gone");
        }
        finally
        {
            SynchronizationContext.SetSynchronizationContext(previous);
        }

        Assert.Null(context.Thrown);
        // Only the access check is sent; no other command follows it.
        Assert.Equal(["SELECT HAS_DBACCESS(@database) AS Access"], server.Sent);
    }

    [Fact]
    public void TableMenuPutsUpdateInANewDocumentAndDescribeOpensAResultWindow() => Run(NewSettings(), async form =>
    {
        var tree = Get<TreeView>(form, "tvTables");
        TreeNode database = tree.Nodes[MySqlPluginFixture.Database];

        // Button 3 opens the context menu. Two Downs and Return choose the third item, which is
        // expected to write the update into a new document.
        await Click(database.Nodes[0].Nodes["explorer_items"], "3");
        await Xdotool("sleep", "0.5", "key", "Down", "Down", "Return");
        await Ui.Until(() => Documents(form).Documents.Count == 2);
        Assert.Equal("explorer_items.sql", Documents(form).ActiveDocument.Title);
        Assert.Equal("UPDATE `explorer_items` SET ", ActiveEditor(form).GetQuery(true));

        await Click(database.Nodes[1].Nodes["explorer_view"], "3");
        await Xdotool("sleep", "0.5", "key", "Down", "Down", "Return");
        // The describe result opens in its own result window, not as a document.
        await Ui.Until(() => Application.OpenForms.OfType<FrmSQLResult>().Any());
        using var result = Application.OpenForms.OfType<FrmSQLResult>().Single();
        Assert.Equal("describe_explorer_view.sql", result.Result.FileName);
        Assert.Equal("name", result.Result.ResultTables[0].Rows[0][0]);
        result.Close();
    });

    [Fact]
    public void TableDocumentsTakeANameThatNoFileOrOpenDocumentHas()
    {
        string folder = Directory.CreateDirectory(Path.Combine(fixture.Folder, Guid.NewGuid().ToString("N"))).FullName;
        // A file named explorer_items.sql already exists, so the table documents must take the
        // numbers 1 and 2 instead.
        File.WriteAllText(Path.Combine(folder, "explorer_items.sql"), "-- my notes");
        Run(NewSettings(s => s.DocumentsFolder = folder), async form =>
        {
            TreeNode table = Get<TreeView>(form, "tvTables").Nodes[MySqlPluginFixture.Database].Nodes[0].Nodes["explorer_items"];
            // A double left click opens the table's query in a new document each time.
            await Click(table, "1", 2);
            await Ui.Until(() => Documents(form).Documents.Count == 2);
            await Click(table, "1", 2);
            await Ui.Until(() => Documents(form).Documents.Count == 3);

            Assert.Equal(["explorer_items1.sql", "explorer_items2.sql"], Documents(form).Documents.Skip(1).Select(d => d.Title));
        });
    }

    [Fact]
    public void DoubleClickPutsSelectInTheActiveDocumentInTheTablesDatabase() => Run(NewSettings(s => s.OpenTableQueryInNewTab = false), async form =>
    {
        var tree = Get<TreeView>(form, "tvTables");
        TreeNode mysql = tree.Nodes["mysql"];
        mysql.Expand();

        // With OpenTableQueryInNewTab off, the select goes into the only document, and the
        // connection moves to the table's database, mysql.
        await Click(mysql.Nodes[0].Nodes["db"], "1", 2);
        await Ui.Until(() => ActiveEditor(form).GetQuery(true) == "SELECT * FROM `db`");
        Assert.Single(Documents(form).Documents);
        Assert.Equal("mysql", form.DatabaseConnect!.Database);
    });

    [Fact]
    public void ExplorerVisibilityAndWidthAreKeptInTheSettings()
    {
        var settings = NewSettings();
        Run(settings, async form =>
        {
            var container = Get<ClosableContainer>(form, "tableContainer");
            var splitter = Get<Splitter>(form, "splitter");
            Point from = splitter.PointToScreen(new(1, splitter.Height / 2));
            // The splitter is pressed and dragged 60 pixels right in two 30-pixel moves before
            // release. The new width must reach the settings.
            await Xdotool("mousemove", $"{from.X}", $"{from.Y}", "mousedown", "1", "sleep", "0.3", "mousemove", $"{from.X + 30}", $"{from.Y}",
                "sleep", "0.3", "mousemove", $"{from.X + 60}", $"{from.Y}", "sleep", "0.3", "mouseup", "1");
            await Ui.Until(() => settings.TableContainerWidth > 250);
            Assert.Equal(container.Width, settings.TableContainerWidth);

            Rectangle close = container.CloseButtonBounds;
            // The close button's centre is clicked; hiding the container must be written to the
            // settings.
            await Click(container, new(close.X + close.Width / 2, close.Y + close.Height / 2), "1");
            await Ui.Until(() => !container.Visible);
            Assert.False(settings.TableContainerVisible);
        }, connect: false);
        // Saved after the first window closes, then reloaded from the same file for a second
        // window.
        settings.Save();

        var loaded = new QuickSQLSettings(settings.FileName);
        loaded.Load();
        Run(loaded, async form =>
        {
            var container = Get<ClosableContainer>(form, "tableContainer");
            Assert.False(container.Visible);
            Get<ToolStripMenuItem>(form, "mnuServerExplorer").PerformClick();
            await Ui.Until(() => container.Visible);
            // Reopening from the menu brings back the saved width and records the container as
            // visible again.
            Assert.Equal(settings.TableContainerWidth, container.Width);
            Assert.True(loaded.TableContainerVisible);
        }, connect: false);
    }

    [Fact]
    public void DatabaseComboChangesDatabaseAndDisconnectLeavesTheWindowDisconnected() => Run(NewSettings(), async form =>
    {
        var databases = Get<ToolStripComboBox>(form, "cBDatabases");
        var tree = Get<TreeView>(form, "tvTables");
        Assert.True(databases.Enabled);
        Assert.Equal(MySqlPluginFixture.Database, databases.SelectedItem);

        // Choosing mysql in the combo selects its tree node and moves the connection to it.
        databases.SelectedItem = "mysql";
        await Ui.Until(() => tree.SelectedNode?.Text == "mysql");
        Assert.Equal("mysql", form.DatabaseConnect!.Database);

        Get<ToolStripButton>(form, "btnDisconnect").PerformClick();
        // Disconnecting clears the connection, the tree and the combo, and disables both the combo
        // and the button.
        await Ui.Until(() => form.DatabaseConnect is null);
        Assert.Empty(tree.Nodes);
        Assert.Empty(databases.Items);
        Assert.False(databases.Enabled);
        Assert.False(Get<ToolStripButton>(form, "btnDisconnect").Enabled);
    });

    [Fact]
    public void DatabaseComboToldOfADatabaseThatIsGoneStaysOnItsDatabase() => Run(NewSettings(), async form =>
    {
        var databases = Get<ToolStripComboBox>(form, "cBDatabases");
        databases.Items.Add("quicksql_gone");

        // BeginInvoke lets the test reach the await before the change shows its message, which
        // holds the thread.
        form.BeginInvoke(new Action(() => databases.SelectedItem = "quicksql_gone"));

        Assert.Contains("quicksql_gone", await Messages.Answer(DialogResult.OK));
        Assert.Equal(MySqlPluginFixture.Database, form.DatabaseConnect!.Database);
    });

    private QuickSQLSettings NewSettings(Action<QuickSQLSettings>? change = null)
    {
        // Each settings file gets a fresh name in the fixture folder. Documents go to that folder,
        // and the explorer starts visible.
        QuickSQLSettings settings = new(Path.Combine(fixture.Folder, Guid.NewGuid().ToString("N") + ".set"))
        {
            UseSystemCulture = false,
            DocumentsFolder = fixture.Folder,
            TableContainerVisible = true
        };
        change?.Invoke(settings);
        return settings;
    }

    /// <summary>
    /// Shows the main window, connected to the test database when <paramref name="connect"/> is set,
    /// with the table and view the tests look for; runs <paramref name="act"/> and closes it.
    /// </summary>
    private void Run(QuickSQLSettings settings, Func<FrmQuickSQL, Task> act, bool connect = true) => Ui.Run(async () =>
    {
        QuickSQLHelper helper = TestProgram.Helper(settings);
        // Without info the window starts unconnected.
        CommandLineConnectInfo? info = connect ? new("MySQL.zip", MySqlPluginFixture.Server, MySqlPluginFixture.User, MySqlPluginFixture.Password, MySqlPluginFixture.Database) : null;
        using (helper)
        using (FrmQuickSQL form = new(helper, fixture.Loader, info, string.Empty))
        {
            form.Show();
            if (connect)
            {
                // Tree nodes appearing means the connection is up before the table and view are
                // made. DatabaseChanged is then raised so the explorer can show them.
                await Ui.Until(() => Get<TreeView>(form, "tvTables").Nodes.Count > 0);
                form.DatabaseConnect!.CreateCommand("CREATE TABLE IF NOT EXISTS explorer_items (id INT, name VARCHAR(20))").ExecuteNonQuery();
                form.DatabaseConnect.CreateCommand("CREATE OR REPLACE VIEW explorer_view AS SELECT name FROM explorer_items").ExecuteNonQuery();
                form.InvokeDatabaseChanged(form.DatabaseConnect);
            }
            await act(form);
            Windows.CloseDiscarding(form);
        }
    });

    /// <summary>
    /// Reads a private field of the window by name. For an unknown name, GetField gives null and
    /// GetValue throws NullReferenceException.
    /// </summary>
    private static T Get<T>(FrmQuickSQL form, string field)
        => (T)typeof(FrmQuickSQL).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(form);

    private static DocumentControl Documents(FrmQuickSQL form) => Get<DocumentControl>(form, "documentControl");

    private static UCSqlDocument ActiveEditor(FrmQuickSQL form)
        => Get<Panel>(form, "pnlDocuments").Controls.OfType<UCSqlDocument>().Single(d => ReferenceEquals(d.Query, Documents(form).ActiveDocument));

    private static string[] Names(TreeNode node) => node.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();

    private static async Task Click(TreeNode node, string button, int count = 1)
    {
        // The node is scrolled into view and given 200 ms, so its Bounds match where it is drawn.
        node.EnsureVisible();
        await Task.Delay(200);
        Rectangle bounds = node.Bounds;
        await Click(node.TreeView, new(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2), button, count);
    }

    private static Task Click(Control control, Point point, string button, int count = 1)
    {
        Point screen = control.PointToScreen(point);
        // count 2 with an 80 ms delay between clicks is how these tests make a double click.
        return Xdotool("mousemove", $"{screen.X}", $"{screen.Y}", "sleep", "0.2", "click", "--repeat", $"{count}", "--delay", "80", button);
    }

    /// <summary>
    /// Runs xdotool off the window thread, which goes on handling the events it makes.
    /// </summary>
    private static Task Xdotool(params string[] args) => Task.Run(() =>
    {
        // Arguments are joined by spaces with no quoting, so none may contain a space.
        using var xdotool = Process.Start(new ProcessStartInfo("xdotool", string.Join(" ", args)) { UseShellExecute = false })!;
        // Waits at most ten seconds for xdotool, then 300 ms more for the window to handle the
        // input.
        xdotool.WaitForExit(10000);
        Thread.Sleep(300);
    });
}
