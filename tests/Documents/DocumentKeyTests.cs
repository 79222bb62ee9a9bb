using System.Diagnostics;
using BeldeRex.QuickSQL.Engine;
using BeldeRex.QuickSQL.Tests.ProgramTests;
using Xunit;

namespace BeldeRex.QuickSQL.Tests.Documents;

/// <summary>
/// The program's keys on its documents as a user presses them, with the FastColoredTextBox.dll
/// editor beside the exe and without it (the plain text box).
/// </summary>
[Collection(WindowsCollection.Name)]
public class DocumentKeyTests
{
    private const string MainWindow = " - BeldeRex QuickSQL$";

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void KeysSaveNewCloseAndOpenDocuments(bool withEditorDll)
    {
        using QuickSQLProcess program = new();
        if (!withEditorDll)
            program.ProgramFolder = FolderWithoutEditor(program.Home);
        string other = Path.Combine(program.Home, "other.sql"), saved = Path.Combine(program.DocumentsFolder, "first.sql");
        File.WriteAllText(other, "select 0;");
        program.Start("-m", "main");
        string window = program.WaitForWindow("^Query1.sql" + MainWindow);

        // A new document has no file yet: saving asks for one in the documents folder.
        program.Type(window, "select 1;");
        program.WaitForWindow(@"^Query1.sql\*" + MainWindow);
        program.Key(window, "ctrl+s");
        string dialog = program.WaitForWindow("^Save As$");
        program.Type(dialog, "first");
        program.Key(dialog, "Return");
        program.WaitForWindow("^first.sql" + MainWindow);
        Assert.Equal("select 1;", File.ReadAllText(saved));

        // Without a window manager the window gets the focus back from a click.
        program.Click(window, 300, 300);
        program.Type(window, "2");
        program.WaitForWindow(@"^first.sql\*" + MainWindow);
        program.Key(window, "ctrl+s");
        program.WaitForWindow("^first.sql" + MainWindow);
        Assert.Equal("select 1;2", File.ReadAllText(saved));

        program.Key(window, "ctrl+n");
        program.WaitForWindow("^Query1.sql" + MainWindow);
        program.Key(window, "ctrl+w");
        program.WaitForWindow("^first.sql" + MainWindow);
        program.Key(window, "ctrl+o");
        dialog = program.WaitForWindow("^Open$");
        program.Type(dialog, other);
        program.Key(dialog, "Return");
        program.WaitForWindow("^other.sql" + MainWindow);
    }

    [Fact]
    public void NewKeyWorksAfterTheLastDocumentCloses()
    {
        using QuickSQLProcess program = new();
        QuickSQLSettings settings = new(program.SettingsFile);
        settings.Load();
        settings.DocumentsFolder = program.DocumentsFolder;
        settings.AllowClosingLastDocument = true;
        settings.Save();
        program.Start("-m", "main");
        string window = program.WaitForWindow("^Query1.sql" + MainWindow);

        program.Key(window, "ctrl+w");
        program.WaitForWindow("^BeldeRex QuickSQL$");
        program.Key(window, "ctrl+n");

        program.WaitForWindow("^Query1.sql" + MainWindow);
    }

    /// <summary>
    /// A folder of links to the program's files, all but the editor's.
    /// </summary>
    private static string FolderWithoutEditor(string home)
    {
        string folder = Path.Combine(home, "program");
        string programFiles = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ".");
        using var copy = Process.Start(new ProcessStartInfo("cp", $"-rs \"{programFiles}\" \"{folder}\"") { UseShellExecute = false });
        copy.WaitForExit();
        File.Delete(Path.Combine(folder, "FastColoredTextBox.dll"));
        return folder;
    }
}
