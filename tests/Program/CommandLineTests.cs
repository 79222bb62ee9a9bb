/*
 * Drives the built program as a user would, through QuickSQLProcess. Each test starts the exe with
 * arguments in its own home folder, waits for windows by title pattern and sends keys or text. It
 * then checks the window that follows, the exit code, or the files and settings left behind.
 * Titles are regular expressions: main windows end in " - BeldeRex QuickSQL" and the start screen
 * is exactly "BeldeRex QuickSQL". The tests cover the first start's documents folder dialog,
 * start-up modes, help, the -m argument, installing a language, connection errors, opening .sql
 * and .csv files and a missing data file.
 */
using BeldeRex.QuickSQL.Engine;
using Xunit;

namespace BeldeRex.QuickSQL.Tests.ProgramTests;

/// <summary>
/// The program's jobs as a user runs them: the built exe on the test display. Windows of one test
/// must not be taken for those of another, so these run alone.
/// </summary>
[Collection(WindowsCollection.Name)]
public class CommandLineTests
{
    /// <summary>
    /// Anchored only at the end, so it matches any document's main window; tests prefix ^ and a
    /// file name to pick one.
    /// </summary>
    private const string MainWindow = " - BeldeRex QuickSQL$";
    /// <summary>
    /// Anchored at both ends, so it matches only the start screen and not main windows whose titles
    /// end the same way.
    /// </summary>
    private const string StartScreen = "^BeldeRex QuickSQL$";

    [Fact]
    public void FirstStartAsksForTheDocumentsFolderAndKeepsIt()
    {
        using QuickSQLProcess program = new(withDocumentsFolder: false);
        // A folder that does not exist yet, so the check below shows the program created it.
        string chosen = Path.Combine(program.Home, "docs");
        program.Start();

        // The proposed folder is selected, so typing replaces it.
        string dialog = program.WaitForWindow("^Documents folder$");
        program.Type(dialog, chosen);
        program.Key(dialog, "Return");
        // Escape on the start screen ends the program, and WaitForExit then expects code 0.
        program.Key(program.WaitForWindow(StartScreen), "Escape");

        Assert.Equal(0, program.WaitForExit());
        Assert.True(Directory.Exists(chosen));
        // Reads the settings file the program wrote, through QuickSQLSettings.
        QuickSQLSettings settings = new(program.SettingsFile);
        settings.Load();
        Assert.Equal(chosen, settings.DocumentsFolder);
    }

    [Fact]
    public void StartsWithTheSavedStartUpMode()
    {
        using QuickSQLProcess program = new();
        QuickSQLSettings settings = new(program.SettingsFile);
        settings.Load();
        // The documents folder is set as well, so the start goes to the saved mode rather than the
        // documents folder dialog.
        settings.DocumentsFolder = program.DocumentsFolder;
        settings.StartUpMode = StartUpMode.Login;
        settings.Save();

        program.Start();

        // The Connect window is the one Login mode opens.
        program.WaitForWindow("^Connect$");
    }

    [Fact]
    public void HelpStartsTheScreenChosenInIt()
    {
        using QuickSQLProcess program = new();
        // -h opens a window whose title starts with the program name and a digit.
        program.Start("-h");

        // The saved mode (start screen) is the default button; the next one is the main window.
        program.Key(program.WaitForWindow("^BeldeRex QuickSQL [0-9]"), "Tab", "Return");

        program.WaitForWindow("^Query1.sql" + MainWindow);
    }

    [Fact]
    public void InstallingALanguageEndsAndTheNextStartUsesIt()
    {
        using QuickSQLProcess program = new(withDocumentsFolder: false);
        program.Start("-i", "nl-NL");
        Assert.Equal(0, program.WaitForExit());

        program.Start();

        // The documents folder dialog now has a Dutch title, so seeing it shows the installed
        // language was kept.
        program.WaitForWindow("^Documentenmap$");
    }

    [Fact]
    public void ModeArgumentChoosesTheScreenForThisRun()
    {
        using QuickSQLProcess program = new();
        // -m main opens the main window for this run, with a new document named Query1.sql.
        program.Start("-m", "main");

        program.WaitForWindow("^Query1.sql" + MainWindow);
    }

    [Fact]
    public void SqlServerConnectionErrorIsShownWithoutEndingTheProgram()
    {
        using QuickSQLProcess program = new();
        // The SQL Server connect to localhost is expected to fail and show an error.
        program.Start("-t", "mssql", "-s", "localhost", "-u", "sa", "-p", "secret");

        program.WaitForWindow(MainWindow);
        program.Key(program.WaitForWindow("^Connection error$"), "Return");

        // Waits two seconds after the error is dismissed, so a late exit would be caught by the
        // next check.
        Thread.Sleep(2000);
        Assert.False(program.HasExited);
        program.WaitForWindow(MainWindow);
    }

    [Fact]
    public void WrongPasswordAtStartIsToldInTheMainWindow()
    {
        using QuickSQLProcess program = QuickSQLProcess.WithMySqlPlugin();
        // Type MySQL.zip selects the plugin the helper copied into the documents folder, and
        // wrong-pw must make the connect fail.
        program.Start("-t", "MySQL.zip", "-s", "127.0.0.1", "-u", "quicksql", "-p", "wrong-pw", "-d", "quicksql_test");

        program.WaitForWindow(MainWindow);
        program.WaitForWindow("^Connection error$");
    }

    [Theory]
    [InlineData("q.sql", "^q.sql" + MainWindow)]
    [InlineData("x.csv", "^x.csv" + MainWindow)]
    public void FileArgumentOpensItsWindow(string name, string window)
    {
        using QuickSQLProcess program = new();
        string file = Path.Combine(program.Home, name);
        // A .sql file gets a query; a .csv file gets a header and one row, with fields separated
        // by semicolons.
        File.WriteAllText(file, name.EndsWith(".sql") ? "SELECT 1;" : "id;name\n1;alpha\n");

        program.Start(file);

        program.WaitForWindow(window);
    }

    [Fact]
    public void FirstStartOpensADataFileAfterTheDocumentsFolderIsChosen()
    {
        using QuickSQLProcess program = new(withDocumentsFolder: false);
        string file = Path.Combine(program.Home, "d.csv");
        File.WriteAllText(file, "id;name\n1;alpha\n");

        program.Start(file);
        // Return accepts the proposed documents folder, after which the data file opens.
        program.Key(program.WaitForWindow("^Documents folder$"), "Return");

        program.WaitForWindow("^d.csv" + MainWindow);
    }

    [Fact]
    public void UnreadableDataFileIsToldAndEndsTheStart()
    {
        using QuickSQLProcess program = new();
        program.Start(Path.Combine(program.Home, "missing.csv"));

        // The message about the missing file is a window titled like the start screen.
        string message = program.WaitForWindow(StartScreen);
        // The message box takes its keys once it has set its button up.
        Thread.Sleep(1000);
        program.Key(message, "Return");
        // Once the message is closed, the start ends with exit code 0.
        Assert.Equal(0, program.WaitForExit());
    }

    [Fact]
    public void StartScreenOpensADataFileInTheResultWindow()
    {
        using QuickSQLProcess program = new();
        string file = Path.Combine(program.Home, "data.csv");
        File.WriteAllText(file, "id;name\n1;alpha\n");
        program.Start();

        // New connection, main window, open query file, open data file.
        program.Key(program.WaitForWindow(StartScreen), "Tab", "Tab", "Tab", "Return");
        // Open is the file dialog; the full path is typed and Return opens it.
        string dialog = program.WaitForWindow("^Open$");
        program.Type(dialog, file);
        program.Key(dialog, "Return");

        program.WaitForWindow("^data.csv" + MainWindow);
    }

    [Fact]
    public void LoginShowsTheConnectionErrorAndStaysOpen()
    {
        using QuickSQLProcess program = new();
        program.Start("-m", "login");

        string login = program.WaitForWindow("^Connect$");
        // One Tab moves the focus to the field that gets localhost.
        program.Key(login, "Tab");
        program.Type(login, "localhost");
        program.Key(login, "Return");
        program.Key(program.WaitForWindow("^Connection error$"), "Return");

        // Gives the program a second to end if it were going to, then checks that it still runs
        // and that the Connect window is back.
        Thread.Sleep(1000);
        Assert.False(program.HasExited);
        program.WaitForWindow("^Connect$");
    }
}
