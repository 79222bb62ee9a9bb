/*
 * Tests the Settings, Language and About parts of the main window in-process, and shortcut
 * creation and start-up against the built program running as its own process. The constructor
 * gives each test a fresh folder, settings file and helper, with English set through the settings,
 * and Dispose deletes the folder. In-process tests run under Ui.Run; a dialog's menu click is
 * posted with BeginInvoke so the test can await Shown while the dialog's modal loop runs. Process
 * tests drive windows by keys through QuickSQLProcess and confirm the connection through the mysql
 * client's view of the server's process list.
 */
using System.Diagnostics;
using BeldeRex.Controls;
using BeldeRex.MLI;
using BeldeRex.QuickSQL.Engine;
using BeldeRex.QuickSQL.Engine.Plugins;
using BeldeRex.QuickSQL.Tests.ProgramTests;
using BeldeRex.Tools;
using Xunit;

namespace BeldeRex.QuickSQL.Tests.SettingsTests;

/// <summary>
/// Tools > Settings, the Language menu and Help > About in the main window on the window thread;
/// File > Create shortcut and a start with the shortcut in the built program, whose connections
/// MariaDB lists.
/// </summary>
[Collection(WindowsCollection.Name)]
public sealed class SettingsWindowTests : IDisposable
{
    /// <summary>
    /// The test output folder serves as the program folder: the language files, the Plugins folder
    /// and the expected executable path all come from it.
    /// </summary>
    private static readonly string ProgramFolder = AppDomain.CurrentDomain.BaseDirectory;
    /// <summary>
    /// xUnit creates one instance per test, so each test gets its own folder and settings file.
    /// </summary>
    private readonly string folder = Path.Combine(Path.GetTempPath(), "quicksql-test-" + Guid.NewGuid().ToString("N"));
    private readonly QuickSQLHelper helper;
    private readonly PluginZipLoader loader;

    /// <summary>
    /// The helper as Program makes it, in English, with the program's Plugins folder.
    /// </summary>
    public SettingsWindowTests()
    {
        Directory.CreateDirectory(folder);
        Languages languages = new(ProgramFolder);
        QuickSQLSettings settings = new(SettingsFile) { UseSystemCulture = false, DocumentsFolder = folder };
        Reflection.LoadLanguageFromSetting(languages, settings);
        helper = new(settings);
        languages.AddLanguagesObject(helper);
        // Plugins are read from the program's Plugins folder, so the dialogs can list the built
        // plugins.
        loader = new(new DirectoryInfo(Path.Combine(folder, "extract")), Path.Combine(ProgramFolder, "Plugins"));
    }

    private string SettingsFile => Path.Combine(folder, "quicksql.set");

    [Fact]
    public void SettingsAreStoredSavedAndApplied() => Ui.Run(async () =>
    {
        using FrmQuickSQL form = new(helper, loader, null, string.Empty);
        form.Show();
        // The connection starts with history on, so the dialog turning it off can be seen on this
        // object afterwards.
        DCSqlServer connection = new(() => false, "server") { EnableHistory = true };
        form.DatabaseConnect = connection;

        // Posted: with the plugins already read the dialog shows at once, in the click.
        form.BeginInvoke(new Action(Item(form, "mnuSettings").PerformClick));
        FrmSettings dialog = await Shown<FrmSettings>();
        Find<CheckBox>(dialog, "chkMWAlwaysOnTop").Checked = true;
        Find<CheckBox>(dialog, "chkCloseLastDocument").Checked = true;
        Find<CheckBox>(dialog, "chkEnableHistory").Checked = false;
        Find<CheckBox>(dialog, "chkUseSysLng").Checked = false;
        // Dutch is chosen here; it shows later as a File menu text ending in "Bestand" and the
        // saved culture "nl-NL".
        Find<ComboBox>(dialog, "cmbLng").SelectedItem = "Nederlands";
        Find<RadioButton>(dialog, "rdbMainScreen").Checked = true;
        // The bar's buttons show their language texts; the second opens the Plugins page.
        ButtonBar bar = Find<ButtonBar>(dialog, "settingsMenuBar");
        // The buttons are found by point: (20, 25) lands on the first button, "General", and (20,
        // 70) on the second. Both points depend on the bar's layout.
        Assert.Equal("General", bar.PointToButton(new Point(20, 25)).Text);
        bar.ActiveButton = bar.PointToButton(new Point(20, 70));
        // The Plugins page lists "SQL Server backup", which comes from the program's Plugins
        // folder.
        Assert.Contains(Find<System.Windows.Forms.ListView>(dialog, "lvPlugins").Items.Cast<ListViewItem>(), i => i.Text == "SQL Server backup");
        ((IButtonControl)dialog.AcceptButton).PerformClick();
        // OK closes and disposes the dialog; waiting for IsDisposed lets the modal loop end before
        // the form is checked.
        await Ui.Until(() => dialog.IsDisposed);

        Assert.True(form.TopMost);
        Assert.True(Find<DocumentControl>(form, "documentControl").AllowClosingLastDocument);
        Assert.False(connection.EnableHistory);
        Assert.EndsWith("Bestand", Item(form, "mnuFile").Text);
        // A separate settings object loaded from the same file shows that the values reached the
        // file, not only memory.
        QuickSQLSettings saved = new(SettingsFile);
        saved.Load();
        Assert.Equal((true, true, false, false, "nl-NL", StartUpMode.MainWindow),
            (saved.MainFormAlwaysOnTop, saved.AllowClosingLastDocument, saved.EnableHistory, saved.UseSystemCulture, saved.CultureName, saved.StartUpMode));
        form.Close();
    });

    [Fact]
    public void LanguageMenuSwitchesTheOpenWindowsAndKeepsTheChoice() => Ui.Run(() =>
    {
        using FrmQuickSQL form = new(helper, loader, null, string.Empty);
        form.Show();
        using FrmAbout about = new(helper.LanguagesObject, loader, false);
        about.Show();

        var language = (ToolStripMenuItem)Item(form, "mnuLanguage");
        language.ShowDropDown();
        language.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Nederlands").PerformClick();

        // The About window, shown apart from the main window, also switches language, so the
        // choice applies to every open window.
        Assert.EndsWith("Bestand", Item(form, "mnuFile").Text);
        Assert.StartsWith("Over ", about.Text);
        QuickSQLSettings saved = new(SettingsFile);
        saved.Load();
        // The menu choice is also saved, with system culture turned off.
        Assert.Equal((false, "nl-NL"), (saved.UseSystemCulture, saved.CultureName));
        about.Close();
        form.Close();
    });

    [Fact]
    public void AboutShowsTheProgramTheRuntimeAndThePlugins() => Ui.Run(async () =>
    {
        using FrmQuickSQL form = new(helper, loader, null, string.Empty);
        form.Show();

        // Posted: with the plugins already read the dialog shows at once, in the click.
        form.BeginInvoke(new Action(Item(form, "mnuAbout").PerformClick));
        FrmAbout about = await Shown<FrmAbout>();
        // The application name is the whole text of one control; the other values only need to
        // appear somewhere in the joined texts of all controls.
        Assert.Contains(about.Controls.Cast<Control>(), c => c.Text == ApplicationInformation.ApplicationName);
        string texts = string.Join("\n", about.Controls.Cast<Control>().Select(c => c.Text));
        Assert.Contains(ApplicationInformation.ApplicationVersionString, texts);
        Assert.Contains(ApplicationInformation.Copyright, texts);
        Assert.Contains(FrameworkInfo.FrameworkVersionString, texts);
        Assert.Contains(Find<System.Windows.Forms.ListView>(about, "listViewPlugins").Items.Cast<ListViewItem>(), i => i.Text == "SQL Server backup");
        ((IButtonControl)about.AcceptButton).PerformClick();
        await Ui.Until(() => about.IsDisposed);
        form.Close();
    });

    [Fact]
    public void ShortcutServerTypeOfNoLoadedPluginLeavesTheChoiceEmpty() => Ui.Run(async () =>
    {
        using ComboBox serverType = new();
        // The catching context is set only around the call. The asynchronous work it starts posts
        // its continuations, and any failure, through that context, which hands them on to the
        // window thread.
        var previous = SynchronizationContext.Current;
        CatchingContext context = new(previous);
        SynchronizationContext.SetSynchronizationContext(context);
        InternalTools.ReadConnectionPluginsAsync(MySQL.MySqlPluginFixture.Loader.Value, serverType, "Removed Server");
        SynchronizationContext.SetSynchronizationContext(previous);

        // One item appears. "Removed Server" matches none of the items, so no entry is selected
        // and the index stays -1.
        await Ui.Until(() => serverType.Items.Count == 1);
        // A failure of the filling is posted after it.
        await Task.Delay(100);
        // No exception was posted while the combo box was filled.
        Assert.Null(context.Thrown);
        Assert.Equal(-1, serverType.SelectedIndex);
    });

    [Fact]
    public void CreateShortcutWritesTheConnectionOfTheMainWindow()
    {
        using TestDatabase database = new();
        using QuickSQLProcess program = QuickSQLProcess.WithMySqlPlugin();
        string shortcut = Path.Combine(program.Home, "shortcut.lnk");
        // Starts the built program with command-line connection arguments for the test database;
        // the pattern matches the main window's title ending.
        program.Start("-t", "MySQL.zip", "-s", "127.0.0.1", "-u", "quicksql", "-p", "quicksql-pw", "-d", database.Name);
        string main = program.WaitForWindow(" - BeldeRex QuickSQL$");
        // The program has connected once the server lists a connection using this database.
        database.WaitForConnection();

        // File > Create shortcut, the save dialog, then OK in the shortcut window.
        program.Key(main, "alt+f", "h");
        string save = program.WaitForWindow("^Save As$");
        program.Type(save, shortcut);
        program.Key(save, "Return");
        // The shortcut window is titled after the chosen file name without its extension.
        program.Key(program.WaitForWindow("^shortcut - Shortcut$"), "Return");

        // Polls for the file to exist and have content, since it is written after the dialogs
        // close.
        Until(() => File.Exists(shortcut) && new FileInfo(shortcut).Length > 0);
        using ShortcutFile file = new(shortcut);
        // The arguments are split on spaces. The database name holds a space, so it is checked
        // separately by the quoted ending below.
        CommandLineConnectInfo stored = new(file.Arguments.Split(' '));
        Assert.Equal(("MySQL.zip", "127.0.0.1", "quicksql", "quicksql-pw"),
            (stored.ServerType, stored.Source, stored.UserName, stored.UserPassword));
        Assert.EndsWith($"{CommandLineConnectInfo.DatabaseArg} \"{database.Name}\"", file.Arguments);
        // The shortcut targets the program's executable in the output folder.
        Assert.Equal(Path.Combine(ProgramFolder, "BeldeRex.QuickSQL.exe"), file.Path);
    }

    [Fact]
    public void StartingWithAShortcutConnectsWithItsArguments()
    {
        using TestDatabase database = new();
        using QuickSQLProcess program = QuickSQLProcess.WithMySqlPlugin();
        string shortcut = Path.Combine(program.Home, "shortcut.lnk");
        // No database is given here; the quoted database argument is appended by hand below.
        CommandLineConnectInfo info = new("MySQL.zip", "127.0.0.1", "quicksql", "quicksql-pw", null);
        // The database is quoted, as File > Create shortcut writes a value with a space.
        ShortcutFile.CreateShortcut(new FileInfo(shortcut), new FileInfo(Path.Combine(ProgramFolder, "BeldeRex.QuickSQL.exe")), $"{string.Join(" ", info.GetArguments())} -d \"{database.Name}\"")?.Dispose();

        program.Start(shortcut);

        program.WaitForWindow(" - BeldeRex QuickSQL$");
        database.WaitForConnection();
    }

    /// <summary>
    /// Searches the whole main menu, nested drop-downs included, for the single item with this
    /// Name.
    /// </summary>
    private static ToolStripItem Item(Form form, string name) => Items(form.MainMenuStrip.Items).Single(i => i.Name == name);

    /// <summary>
    /// Prepend keeps each menu item itself ahead of its descendants.
    /// </summary>
    private static IEnumerable<ToolStripItem> Items(ToolStripItemCollection items)
        => items.Cast<ToolStripItem>().SelectMany(i => i is ToolStripMenuItem menu ? Items(menu.DropDownItems).Prepend(i) : [i]);

    /// <summary>
    /// Find with true searches every nested control, and Single fails the test if the name is
    /// missing or repeated.
    /// </summary>
    private static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();

    /// <summary>
    /// Waits for the dialog that a menu item opens; the test then goes on inside its modal loop.
    /// </summary>
    private static async Task<T> Shown<T>() where T : Form
    {
        // Only visible forms count, so a dialog that exists but is not shown yet is not returned.
        await Ui.Until(() => Application.OpenForms.OfType<T>().Any(f => f.Visible));
        return Application.OpenForms.OfType<T>().First(f => f.Visible);
    }

    private static void Until(Func<bool> condition)
    {
        // Up to 200 checks 200 ms apart, about 40 seconds. It blocks the calling thread, so it
        // suits the process tests but not the window thread.
        for (int i = 0; i < 200 && !condition(); i++)
            Thread.Sleep(200);
        // The condition is checked once more after the loop, so success on the last try still
        // passes.
        Assert.True(condition(), "Not there in time.");
    }

    /// <summary>
    /// A database of its own on the MariaDB of the tests, so the server's list of connections
    /// shows the program's connection to it.
    /// </summary>
    private sealed class TestDatabase : IDisposable
    {
        /// <summary>
        /// The name holds a space, which a shortcut's arguments must keep in one value.
        /// </summary>
        public string Name { get; } = "quicksql " + Guid.NewGuid().ToString("N").Substring(0, 12);

        /// <summary>
        /// Backquotes keep the name with its space as one identifier.
        /// </summary>
        public TestDatabase() => Mysql($"CREATE DATABASE `{Name}`");

        /// <summary>
        /// Compares whole lines of the DB column, so the name must match a connection's database
        /// exactly.
        /// </summary>
        public void WaitForConnection()
            => Until(() => Mysql("SELECT DB FROM information_schema.PROCESSLIST").Split('\n').Contains(Name));

        public void Dispose() => Mysql($"DROP DATABASE `{Name}`");

        private static string Mysql(string sql)
        {
            // -N drops column headers and -B gives plain batch output, so each result line is a
            // bare value; -e runs the SQL, which sits inside double quotes.
            ProcessStartInfo info = new("mysql", $"-h 127.0.0.1 -u quicksql -N -B -e \"{sql}\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            // The password goes in through the environment, not the argument list.
            info.EnvironmentVariables["MYSQL_PWD"] = "quicksql-pw";
            using Process mysql = Process.Start(info)!;
            // Reading all of the output before WaitForExit keeps the child process from stalling
            // on a full output pipe.
            string output = mysql.StandardOutput.ReadToEnd();
            mysql.WaitForExit();
            // Any non-zero exit of the client fails the test.
            Assert.Equal(0, mysql.ExitCode);
            return output;
        }
    }

    public void Dispose()
    {
        // An IOException during the delete is ignored, leaving the folder behind instead of
        // failing the test.
        try { Directory.Delete(folder, true); } catch (IOException) { }
    }
}
