/*
 * Drives the main window against a MariaDB server through the MySQL plugin fixture. WithMainWindow
 * builds settings in a temporary folder, lets each test change them, connects with command-line
 * style connection info and waits until Execute is enabled. Tests then put SQL in the editor,
 * click toolbar items found by name, and find result windows through Application.OpenForms. They
 * wait with Ui.Until because results arrive after the click returns. Server errors are read from
 * the message box form by reflection, and WithMainWindow's finally closes every window and deletes
 * the folder.
 */
using System.Reflection;
using BeldeRex.QuickSQL.Engine;
using BeldeRex.QuickSQL.Engine.Result;
using BeldeRex.QuickSQL.Engine.UI;
using BeldeRex.QuickSQL.Tests.MySQL;
using Xunit;

namespace BeldeRex.QuickSQL.Tests.Queries;

/// <summary>
/// Queries run from the main window, connected to MariaDB through the MySQL plugin as with
/// "-t MySQL.zip", into result windows.
/// </summary>
[Collection(WindowsCollection.Name)]
public class QueryWindowTests
{
    [Fact]
    public void ExecuteRunsTheSelectionIntoAResultWindow() => WithMainWindow(s => s.ResultDefaultOnTop = true, async form =>
    {
        var editor = Editor(form);
        editor.SetQuery("SELECT 'not this';\nSELECT 6 * 7 AS answer, NULL AS nothing, CAST('2024-01-02 03:04:05' AS DATETIME) AS moment");
        var box = editor.Controls.OfType<TextBox>().Single();
        // The selection starts at the first character after the newline, so only the second
        // statement is executed and "not this" never runs.
        box.Select(box.Text.IndexOf('\n') + 1, box.TextLength);
        Item(form, "tsbExecute").PerformClick();

        var window = await ResultWindow();
        Assert.True(window.TopMost);
        Assert.StartsWith("SELECT 6 * 7", SqlBox(window).Text);
        Assert.True(SqlBox(window).ReadOnly);
        // A null shows as the literal NULL, and the DATETIME shows as day-month-year with a
        // 24-hour time. These expected strings tie the test to that display format.
        Assert.Equal(["42", "NULL", "02-01-2024 03:04:05"], Grid(window).Rows[0].Cells.Cast<DataGridViewCell>().Select(c => c.FormattedValue));
        Assert.Equal("The query returned rows.", Message(window));
    });

    [Fact]
    public void FailingStatementShowsTheServerMessageAndOpensNoWindow() => WithMainWindow(s => s.EnableHistory = false, async form =>
    {
        Editor(form).SetQuery("SELECT * FROM no_such_table");
        Item(form, "tsbExecute").PerformClick();

        // A failing query reports the server's error in a message box that names the table, and it
        // opens no result window.
        Assert.Contains("no_such_table", await CloseMessageBox());
        Assert.Empty(ResultWindows());

        // Two statements in one run; the INSERT of two rows produces the "2 rows affected." status
        // message.
        Editor(form).SetQuery("CREATE TEMPORARY TABLE q5 (id INT); INSERT INTO q5 VALUES (1), (2)");
        Item(form, "tsbExecute").PerformClick();
        Assert.Equal("2 rows affected.", Message(await ResultWindow()));
        // EnableHistory off is handed to the connection, which keeps no result.
        Assert.Empty(form.DatabaseConnect!.Results);
    });

    [Fact]
    public void RunAgainReplacesTheResultInTheSameWindow() => WithMainWindow(s => s.AlwaysAllowQueryEdit = true, async form =>
    {
        Editor(form).SetQuery("SELECT 1 AS a");
        Item(form, "tsbExecute").PerformClick();
        var window = await ResultWindow();

        SqlBox(window).Text = "SELECT 2 AS b";
        Item(window, "tsbRun").PerformClick();
        // The first column's name turning to "b" shows that the rerun's table replaced the old
        // one.
        await Ui.Until(() => Grid(window).Columns[0].Name == "b");
        Assert.Equal("2", Grid(window).Rows[0].Cells[0].FormattedValue);
        // The connection holds exactly one result, the same object the window shows, so the rerun
        // replaced the result instead of adding one.
        Assert.Same(window.Result, Assert.Single(form.DatabaseConnect!.Results));

        SqlBox(window).Text = "SELECT b FROM nowhere";
        Item(window, "tsbRun").PerformClick();
        // A failing rerun puts the server message in the status strip instead of opening a box.
        // The previous grid, with column "b", and the single window stay as they were.
        await Ui.Until(() => Message(window).Contains("nowhere"));
        Assert.Equal("b", Grid(window).Columns[0].Name);
        Assert.Same(window, Assert.Single(ResultWindows()));
    });

    [Fact]
    public void SavedResultsReadBackInEachFormat() => WithMainWindow(_ => { }, async form =>
    {
        // The 'x;y' value holds a semicolon, which the CSV round trip must keep inside one cell.
        const string sql = "SELECT 1 AS a, 'x;y' AS b; SELECT 'second' AS c";
        Editor(form).SetQuery(sql);
        Item(form, "tsbExecute").PerformClick();
        var window = await ResultWindow();
        string dir = Path.GetDirectoryName(window.Result.FileName)!;
        // Saves through the window and reads the file back. A table of -1 saves every table and an
        // index saves one; read names the file to read when it differs from the saved name.
        async Task<SqlQueryResult> SaveAndRead(string file, int table, string? read = null)
        {
            await window.SaveResultAsync(Path.Combine(dir, file), null, table);
            return await SqlQueryResult.FromFileAsync(Path.Combine(dir, read ?? file));
        }

        var xml = await SaveAndRead("all.xml", -1);
        Assert.Equal(sql, xml.Sql);
        Assert.Equal([["1", "x;y"], ["second"]], xml.ResultTables.Select(t => t.Rows[0].ItemArray));
        Assert.Equal(["second"], Assert.Single((await SaveAndRead("one.xml", 1)).ResultTables).Rows[0].ItemArray);
        // Saving all tables as CSV writes one file per table, numbered from 0 before the
        // extension: all.0.csv and all.1.csv. Each file reads back as one table.
        Assert.Equal(["1", "x;y"], Assert.Single((await SaveAndRead("all.csv", -1, "all.0.csv")).ResultTables).Rows[0].ItemArray);
        Assert.Equal(["second"], Assert.Single((await SaveAndRead("all.csv", -1, "all.1.csv")).ResultTables).Rows[0].ItemArray);
        Assert.Equal(["second"], Assert.Single((await SaveAndRead("one.csv", 1)).ResultTables).Rows[0].ItemArray);
        // The .sql format keeps the query text, which reads back as Sql.
        Assert.Equal(sql, (await SaveAndRead("query.sql", -1)).Sql);
    });

    [Fact]
    public void HistoryListsTheResultsAndOpensThemAgain() => WithMainWindow(_ => { }, async form =>
    {
        Editor(form).SetQuery("SELECT 'first' AS q");
        Item(form, "tsbExecute").PerformClick();
        await ResultWindow();
        // A query of another document, as the server explorer runs them.
        await form.DatabaseConnect!.ExecuteSqlAsync<SqlQueryResult>("SELECT 'second' AS q", "describe_t.sql");

        var history = (ToolStripMenuItem)Item(form, "mnuHistory");
        // The history menu lists "document: SQL" entries in the order the queries ran, including
        // the one run directly on the connection.
        await Ui.Until(() => history.DropDownItems.Count == 2);
        Assert.Equal(["Query1.sql: SELECT 'first' AS q", "describe_t.sql: SELECT 'second' AS q"], history.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));

        // The windows are closed first so that ResultWindow, which waits for exactly one, finds
        // the window the history item reopens.
        foreach (var open in ResultWindows())
            open.Close();
        history.DropDownItems[1].PerformClick();
        Assert.Equal("second", Grid(await ResultWindow()).Rows[0].Cells[0].FormattedValue);
    });

    private static UCSqlDocument Editor(Form form) => form.Controls.OfType<Panel>().Single().Controls.OfType<UCSqlDocument>().Single();

    private static ToolStripItem Item(Form form, string name) => form.Controls.OfType<ToolStrip>().SelectMany(t => t.Items.Find(name, true)).Single();

    private static TextBox SqlBox(Form window) => window.Controls.OfType<TextBox>().Single();

    private static DataGridView Grid(Form window) => window.Controls.OfType<Panel>().Single().Controls.OfType<DataGridView>().First();

    private static string Message(Form window) => window.Controls.OfType<StatusStrip>().Single().Items[0].Text;

    /// <summary>
    /// Application.OpenForms drops closed forms, so the list holds only result windows that are
    /// still open.
    /// </summary>
    private static List<FrmSQLResult> ResultWindows() => Application.OpenForms.OfType<FrmSQLResult>().ToList();

    private static async Task<FrmSQLResult> ResultWindow()
    {
        // Waits until exactly one result window is open; two open windows also make the wait fail.
        await Ui.Until(() => ResultWindows().Count == 1);
        return ResultWindows()[0];
    }

    /// <summary>
    /// Waits for mono's message box, closes it and returns its text.
    /// </summary>
    private static async Task<string> CloseMessageBox()
    {
        Form? box = null;
        // The box is matched by its type name, and the assignment inside the lambda keeps the form
        // that was found.
        await Ui.Until(() => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm")) != null);
        // The text comes from a non-public field read by reflection; if that field is missing, the
        // null-forgiving access throws.
        string text = (string)box!.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(box);
        box.Close();
        return text;
    }

    /// <summary>
    /// Shows a main window connecting as the command line does, waits until Execute becomes
    /// available, runs <paramref name="act"/> and closes every window.
    /// </summary>
    private static void WithMainWindow(Action<QuickSQLSettings> configure, Func<FrmQuickSQL, Task> act) => Ui.Run(async () =>
    {
        // A folder per run, removed in finally after the windows close.
        string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "quicksql-queries-" + Guid.NewGuid().ToString("N"))).FullName;
        // The connection manager saves the connection there.
        Directory.CreateDirectory(ApplicationInformation.SettingsFolder);
        QuickSQLSettings settings = TestProgram.Settings(folder);
        configure(settings);
        QuickSQLHelper helper = TestProgram.Helper(settings);
        // The same connection values that "-t MySQL.zip" and the other command-line arguments
        // would give.
        var info = new CommandLineConnectInfo("MySQL.zip", MySqlPluginFixture.Server, MySqlPluginFixture.User, MySqlPluginFixture.Password, MySqlPluginFixture.Database);

        using FrmQuickSQL form = new(helper, MySqlPluginFixture.Loader.Value, info, string.Empty);
        form.Show();
        var execute = Item(form, "tsbExecute");
        // Execute starts disabled while the connection is still being made. The check runs before
        // the first wait lets that connection finish.
        Assert.False(execute.Enabled);
        try
        {
            await Ui.Until(() => execute.Enabled);
            await act(form);
        }
        finally
        {
            // Result windows close first, then the main window, with its result documents marked
            // saved so no question blocks the thread.
            foreach (var window in ResultWindows())
                window.Close();
            Windows.CloseDiscarding(form);
            helper.Dispose();
            // The recursive delete removes the settings file and any saved results along with the
            // folder.
            Directory.Delete(folder, true);
        }
    });
}
