/*
 * Builds the main window and the result window through their constructors, with settings and a
 * plugin loader rooted in a fresh temporary folder, and checks what each one shows. Run passes
 * creation, showing, the checks and closing to Ui.Run, so all of it happens on the one window
 * thread. The checks can await Ui.Until there while that thread keeps pumping messages. The
 * main-window test writes its own .sql file and deletes it in finally, whatever the checks do.
 */
using System.Data;
using BeldeRex.Controls;
using BeldeRex.QuickSQL.Engine;
using BeldeRex.QuickSQL.Engine.Plugins;
using BeldeRex.QuickSQL.Engine.Result;
using BeldeRex.QuickSQL.Engine.UI;
using Xunit;

namespace BeldeRex.QuickSQL.Tests.ProgramTests;

/// <summary>
/// The main and result windows, made as Program makes them and run on a thread of their own.
/// </summary>
[Collection(WindowsCollection.Name)]
public class WindowTests
{
    [Fact]
    public void MainWindowShowsTheFileInADocument()
    {
        // A GUID in "N" format (32 hex digits, no hyphens) gives each run a file name that no
        // other test or earlier run shares.
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".sql");
        File.WriteAllText(file, "SELECT 1;");
        try
        {
            var (helper, loader) = Setup();
            // The file path is the last constructor argument, and the window opens it as its one
            // document.
            Run(() => new FrmQuickSQL(helper, loader, null, file), async form =>
            {
                var documents = form.Controls.OfType<DocumentControl>().Single();
                // The document appears after the window is shown, so the test waits for it; Until
                // fails the test after about ten seconds.
                await Ui.Until(() => documents.Documents.Count == 1);

                Assert.Equal(Path.GetFileName(file), documents.ActiveDocument.Title);
                // The editor sits inside the form's only Panel; Single fails the test if there is
                // more than one Panel or editor.
                var editor = form.Controls.OfType<Panel>().Single().Controls.OfType<UCSqlDocument>().Single();
                Assert.Equal("SELECT 1;", editor.GetQuery(true));
                // The window title begins with the name of the open file.
                Assert.StartsWith(Path.GetFileName(file), form.Text);
            });
        }
        finally
        {
            File.Delete(file);
        }
    }

    [Fact]
    public void ResultWindowShowsEachTableOnItsPage()
    {
        var (helper, loader) = Setup();
        // Two one-row tables, each with column "a", holding "first" and "second" so that the pages
        // can be told apart.
        SqlQueryResult result = new([Table("first"), Table("second")], "result.xml", "SELECT a FROM t");

        Run(() => new FrmSQLResult(result, null, helper.LanguagesObject, helper.Settings, loader, null), async form =>
        {
            var pages = form.Controls.OfType<DocumentControl>().Single();
            // The pages are titled by their one-based position, not by the table contents.
            Assert.Equal(["Result 1", "Result 2"], pages.Documents.Select(d => d.Title));
            Assert.Contains(form.Controls.OfType<TextBox>(), t => t.Text == "SELECT a FROM t");
            // The first status strip item shows the message the result builds for the helper's
            // languages object.
            Assert.Equal(result.GetMessage(helper.LanguagesObject), form.Controls.OfType<StatusStrip>().Single().Items[0].Text);

            // FrontGrid takes the first grid in the Panel, and the test expects that grid to
            // belong to the page in front. Setting ActiveButtonIndex to 1 must therefore bring the
            // second table's grid to that position.
            Assert.Equal("first", FrontGrid(form).Rows[0].Cells[0].Value);
            pages.ActiveButtonIndex = 1;
            Assert.Equal("second", FrontGrid(form).Rows[0].Cells[0].Value);
            // Every check above is synchronous, so this await only completes the Task that Run's
            // signature asks for.
            await Task.CompletedTask;
        });
    }

    private static DataGridView FrontGrid(Form form)
        => form.Controls.OfType<Panel>().Single().Controls.OfType<DataGridView>().First();

    private static DataTable Table(string value)
    {
        DataTable table = new();
        table.Columns.Add("a");
        table.Rows.Add(value);
        return table;
    }

    /// <summary>
    /// The helper and plugin loader as Program makes them, in English.
    /// </summary>
    private static (QuickSQLHelper, PluginZipLoader) Setup()
    {
        // Each call gets its own folder name. Nothing in this class creates or deletes that
        // folder.
        string folder = Path.Combine(Path.GetTempPath(), "quicksql-test-" + Guid.NewGuid().ToString("N"));
        return (TestProgram.Helper(TestProgram.Settings(folder)), new PluginZipLoader(new DirectoryInfo(Path.Combine(folder, "extract")), Path.Combine(folder, "Plugins")));
    }

    /// <summary>
    /// Shows the window on the window thread, runs <paramref name="act"/> and closes it.
    /// </summary>
    private static void Run<TForm>(Func<TForm> create, Func<TForm, Task> act) where TForm : Form => Ui.Run(async () =>
    {
        using TForm form = create();
        // The using declaration disposes the form even when act throws; Close is reached only
        // after act succeeds.
        form.Show();
        await act(form);
        form.Close();
    });
}
