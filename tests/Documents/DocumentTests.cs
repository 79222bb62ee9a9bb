/*
 * Drives the main window's documents on the window thread, over a temporary documents folder that
 * each test instance makes and Dispose deletes. Run builds the window with Window, waits for the
 * first document and runs the test body. It then closes the window without saving by answering the
 * unsaved-changes dialog with No. Answer does that answering from a timer, as the dialog holds the
 * thread. Title, Editor and Editors read the active document and its editor. Item finds menu
 * items, and Raise calls protected event methods by reflection.
 */
using System.Reflection;
using BeldeRex.Controls;
using BeldeRex.QuickSQL.Engine;
using BeldeRex.QuickSQL.Engine.Plugins;
using BeldeRex.QuickSQL.Engine.Result;
using BeldeRex.QuickSQL.Engine.UI;
using Xunit;

namespace BeldeRex.QuickSQL.Tests.Documents;

/// <summary>
/// The documents of the main window, made as Program makes it, over a documents folder of its own.
/// </summary>
[Collection(WindowsCollection.Name)]
public sealed class DocumentTests : IDisposable
{
    /// <summary>
    /// xUnit makes one instance per test, so each test gets a folder of its own.
    /// </summary>
    private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "quicksql-docs-" + Guid.NewGuid().ToString("N"))).FullName;
    /// <summary>
    /// Set by Answer to the number of files the last answered dialog listed.
    /// </summary>
    private int askedFiles;

    public void Dispose() => Directory.Delete(folder, true);

    [Fact]
    public void NewDocumentTakesAFreeNameAndTheFocus() => Run(async form =>
    {
        // Query1.sql already exists from setup, so the first document is Query2.sql and the next
        // free name is Query3.sql.
        await Ui.Until(() => Title(form) == "Query2.sql");
        Item(form, "mnuNew").PerformClick();

        Assert.Equal("Query3.sql", Title(form));
        await Ui.Until(() => Editor(form).ContainsFocus);
    }, setup: () => File.WriteAllText(Path.Combine(folder, "Query1.sql"), ""));

    [Fact]
    public void DocumentsMenuFollowsTheFolderAndOpensItsFiles() => Run(async form =>
    {
        File.WriteAllText(Path.Combine(folder, "b.sql"), "SELECT 'b';");
        var documents = Item(form, "mnuDocuments");
        // b.sql is written after the window is up, and the menu is awaited until it lists the new
        // file.
        await Ui.Until(() => documents.DropDownItems.Count == 1);

        documents.DropDownItems[0].PerformClick();

        await Ui.Until(() => Title(form) == "b.sql");
        Assert.Equal("SELECT 'b';", Editor(form).GetQuery(true));
    });

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void UnsavedDocumentClosesUnlessCancelledAndTheLastOnlyWhenAllowed(bool allowClosingLast) => Run(async form =>
    {
        var documents = form.Controls.OfType<DocumentControl>().Single();
        // Typing makes Query1.sql unsaved, marked * in its title. A second document is then added,
        // and the first is made active again.
        Editor(form).Controls[0].Text = "SELECT 1";
        Item(form, "mnuNew").PerformClick();
        documents.ActiveButtonIndex = 0;

        // Cancel keeps both documents. No then closes Query1.sql unsaved, and the third close is
        // kept from closing Query2.sql unless closing the last document is allowed.
        Answer(DialogResult.Cancel);
        Item(form, "mnuClose").PerformClick();
        Assert.Equal(["Query1.sql*", "Query2.sql"], documents.Documents.Select(d => d.Title));

        Answer(DialogResult.No);
        Item(form, "mnuClose").PerformClick();
        Assert.StartsWith("Query2.sql - ", form.Text);
        Assert.Single(Editors(form));

        Item(form, "mnuClose").PerformClick();
        Assert.Equal(allowClosingLast ? 0 : 1, documents.Documents.Count);
        // The body is synchronous; the completed task only fits Run's Func<Form, Task>.
        await Task.CompletedTask;
    }, setup: null, allowClosingLast);

    [Fact]
    public void ClosingTheWindowAsksOnceForAllUnsavedDocuments()
    {
        string a = Path.Combine(folder, "a.sql"), b = Path.Combine(folder, "b.sql");
        File.WriteAllText(a, "a");
        File.WriteAllText(b, "b");
        Ui.Run(async () =>
        {
            // a.sql opens at start and b.sql from the documents menu. Both are then changed, so
            // two files are unsaved.
            using var form = Window(file: a);
            form.Show();
            await Ui.Until(() => Title(form) == "a.sql");
            Editor(form).Controls[0].Text = "a2";
            Item(form, "mnuDocuments").DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "b.sql").PerformClick();
            await Ui.Until(() => Title(form) == "b.sql");
            Editor(form).Controls[0].Text = "b2";

            Answer(DialogResult.Cancel);
            form.Close();
            // Cancel lists both files in one dialog and keeps the window open.
            Assert.Equal(2, askedFiles);
            Assert.True(form.Visible);

            // OK: each file saved from the dialog's list.
            Answer(DialogResult.OK);
            form.Close();
            Assert.False(form.Visible);
        });
        // Read after Ui.Run returns, once both saves have happened.
        Assert.Equal(["a2", "b2"], new[] { a, b }.Select(File.ReadAllText));
    }

    [Fact]
    public void UnsavedFilesListDrawsBeforeItHasFiles() => Ui.Run(() =>
    {
        // An empty list must draw without throwing; there is no other assert.
        using var list = new FileListControl { Width = 200 };
        using var bitmap = new Bitmap(200, 32);
        list.DrawToBitmap(bitmap, new Rectangle(0, 0, 200, 32));
    });

    [Fact]
    public void UnsavedFilesListTakesAReleaseBelowItsRowsOrWithoutFiles() => Ui.Run(() =>
    {
        // Each release must pass without an exception: on an empty list, and on a one-file list
        // after a move to the same point.
        MouseEventArgs below = new(MouseButtons.Left, 1, 190, 40, 0);
        using var empty = new FileListControl { Width = 200 };
        Raise(empty, "OnMouseUp", below);

        using var list = new FileListControl { Width = 200, ResultFiles = [new SqlQueryResult("select 1", "a.sql")] };
        Raise(list, "OnMouseMove", below);
        Raise(list, "OnMouseUp", below);
    });

    [Fact]
    public void TabControlDisposesItsOldBufferWhenResized() => Ui.Run(() =>
    {
        using var tabs = new DoubleBufferedTabControl { Size = new(100, 50) };
        // The old buffer is read from the private field before the resize. A disposed Bitmap
        // throws ArgumentException when its Width is read, which is what the assert expects.
        var old = (Bitmap)typeof(DoubleBufferedTabControl).GetField("buffer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tabs);
        tabs.Size = new(120, 60);
        Assert.Throws<ArgumentException>(() => old.Width);
    });

    [Fact]
    public void DroppedSqlFileOpens()
    {
        string sql = Path.Combine(folder, "c.sql"), csv = Path.Combine(folder, "c.csv");
        File.WriteAllText(sql, "SELECT 'c';");
        Run(async form =>
        {
            Control box = Editor(form).Controls[0];
            // The drop holds a .csv before the .sql. Only c.sql is expected to open, as a second
            // editor beside the first.
            DataObject data = new(DataFormats.FileDrop, new[] { csv, sql });
            DragEventArgs enter = new(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
            Raise(box, "OnDragEnter", enter);
            // Entering with these files must offer Copy as the effect.
            Assert.Equal(DragDropEffects.Copy, enter.Effect);

            Raise(box, "OnDragDrop", new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.Copy));

            await Ui.Until(() => Title(form) == "c.sql");
            Assert.Equal("SELECT 'c';", Editor(form).GetQuery(true));
            Assert.Equal(2, Editors(form).Count());
        });
    }

    [Fact]
    public void EditorMenuIsInTheProgramsLanguageAndEditsTheQuery() => Run(async form =>
    {
        Control box = Editor(form).Controls[0];
        box.Text = "select 1";
        var items = box.ContextMenuStrip.Items.OfType<ToolStripMenuItem>().ToArray();
        // Under nl-NL the menu shows these texts in this order. Index 4 selects all and index 1
        // cuts, which empties the box.
        Assert.Equal(["Ongedaan maken", "Knippen", "Kopiëren", "Plakken", "Alles selecteren", "Bewerken"], items.Select(i => i.Text));

        items[4].PerformClick();
        Assert.Equal("select 1", Editor(form).SelectedText);
        items[1].PerformClick();
        Assert.Equal("", box.Text);
        await Task.CompletedTask;
    }, culture: "nl-NL");

    /// <summary>
    /// Answers the next FrmSaveUnsavedChanges: with its buttons' result, or OK by clicking the save
    /// icon of each unsaved file, as the dialog then closes itself. Disposing stops waiting.
    /// </summary>
    private IDisposable Answer(DialogResult answer)
    {
        // A Windows Forms timer ticks through the window thread's messages, so it still runs while
        // the dialog's modal loop holds that thread.
        System.Windows.Forms.Timer timer = new() { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            if (Application.OpenForms.OfType<FrmSaveUnsavedChanges>().FirstOrDefault() is not { } dialog)
                return;
            // Disposing on the first find makes the answer apply to one dialog only.
            timer.Dispose();
            var list = All(dialog).OfType<FileListControl>().Single();
            askedFiles = list.ResultFiles.Count();
            if (answer != DialogResult.OK)
            {
                // Setting DialogResult on a modal form closes it with that result.
                dialog.DialogResult = answer;
                return;
            }
            while (list.ResultFiles.Any(r => r.Unsaved))
            {
                // The point 13 pixels in from the right edge, at y 16, hits the save icon of the
                // top unsaved row. Each move and release saves one file until none is left
                // unsaved.
                MouseEventArgs icon = new(MouseButtons.Left, 1, list.ClientSize.Width - 13, 16, 0);
                Raise(list, "OnMouseMove", icon);
                Raise(list, "OnMouseUp", icon);
            }
        };
        timer.Start();
        return timer;
    }

    private static void Raise(Control control, string method, EventArgs e)
        => typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, [e]);

    private static IEnumerable<Control> All(Control control)
        => control.Controls.Cast<Control>().SelectMany(c => All(c).Prepend(c));

    private static ToolStripMenuItem Item(Form form, string name)
        => form.MainMenuStrip.Items.OfType<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.OfType<ToolStripMenuItem>()).Single(i => i.Name == name);

    /// <summary>
    /// Null until the control has an active document; Run waits on that.
    /// </summary>
    private static string Title(Form form) => form.Controls.OfType<DocumentControl>().Single().ActiveDocument?.Title;

    private static IEnumerable<UCSqlDocument> Editors(Form form) => form.Controls.OfType<Panel>().Single().Controls.OfType<UCSqlDocument>();

    /// <summary>
    /// Single throws unless exactly one editor holds the active document as its Query.
    /// </summary>
    private static UCSqlDocument Editor(Form form)
        => Editors(form).Single(e => e.Query == form.Controls.OfType<DocumentControl>().Single().ActiveDocument);

    /// <summary>
    /// The main window as Program makes it, with a new document or <paramref name="file"/>.
    /// </summary>
    private FrmQuickSQL Window(bool allowClosingLast = false, string culture = "en-US", string file = "")
    {
        // The settings point at the test folder, and the loader's extract and Plugins folders lie
        // under it too.
        QuickSQLSettings settings = TestProgram.Settings(folder);
        settings.CultureName = culture;
        settings.AllowClosingLastDocument = allowClosingLast;
        // null is passed as the command-line connection info, so the window starts without one.
        return new FrmQuickSQL(TestProgram.Helper(settings), new PluginZipLoader(new DirectoryInfo(Path.Combine(folder, "extract")), Path.Combine(folder, "Plugins")), null, file);
    }

    /// <summary>
    /// Shows the window on the window thread once its first document is there, runs
    /// <paramref name="act"/> and closes it without asking.
    /// </summary>
    private void Run(Func<Form, Task> act, Action? setup = null, bool allowClosingLast = false, string culture = "en-US") => Ui.Run(async () =>
    {
        setup?.Invoke();
        using var form = Window(allowClosingLast, culture);
        form.Show();
        await Ui.Until(() => Title(form) is not null);
        await act(form);
        // Answering No is armed before Close, so any unsaved-changes dialog closes without saving.
        // Disposing stops the timer when no dialog came.
        using (Answer(DialogResult.No))
            form.Close();
    });
}
