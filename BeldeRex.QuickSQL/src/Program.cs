/*
 * Starts the desktop query tool: Main sets up language strings and settings, reads the
 * command-line arguments, asks for a documents folder if it is missing, handles a file given as
 * the only argument, and then hands off to Start. Start then opens the launcher, the login dialog
 * or the main window. The static fields are shared by all the methods: ReadArgs, ParseFile and
 * ShowHelp write overrideMode, and Main prefers it over the saved start-up mode. Settings and
 * languages must exist before ReadArgs runs, and settings are saved once the last window has
 * closed.
 */
using Microsoft.Data.SqlClient;
using BeldeRex.MLI;
using BeldeRex.QuickSQL.Engine;
using BeldeRex.QuickSQL.Engine.Plugins;
using BeldeRex.QuickSQL.Engine.Result;
using BeldeRex.QuickSQL.Shared;
using BeldeRex.QuickSQL.Shared.Connection;
using BeldeRex.Tools;
using BeldeRex.Windows.Settings;
using BeldeRex.Windows.Tools;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace BeldeRex.QuickSQL
{
    static class Program
    {
        #region Fields

        /// <summary>
        /// Loaded once in Main, changed by the -i argument and the documents-folder prompt, and
        /// saved at the end of Main or when a file argument ends the run early.
        /// </summary>
        private static QuickSQLSettings settings;
        /// <summary>
        /// Holds the language strings and their replace rules; it is passed to dialogs and used for
        /// error and help text.
        /// </summary>
        private static Languages languages;
        /// <summary>
        /// Null means the saved StartUpMode applies. It is set by -m, by an existing .sql or .txt
        /// file, or by a mode button in the help dialog.
        /// </summary>
        private static StartUpMode? overrideMode;

        #endregion

        #region Main

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        internal static void Main(string[] args)
        {
            // The using block spans the whole run, so the mutex is disposed only after every
            // window has closed and settings are saved.
            using (Mutex mutex = new(false, "MSEQuickSQL"))
            {
                // Both calls must come before any window is created, because WinForms rejects the
                // rendering default once a window exists.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                languages = new Languages(AppDomain.CurrentDomain.BaseDirectory);
                // Placeholders in language strings are swapped for text, for example %nl becomes a
                // CRLF line break and %prog becomes the application name.
                languages.AddReplaceRules(
                    new ReplaceRule("%nl", "\r\n"),
                    new ReplaceRule("%e", "&"),
                    new ReplaceRule("%p3", '…'),
                    new ReplaceRule("%prog", ApplicationInformation.ApplicationName));

                settings = new QuickSQLSettings(Path.Combine(ApplicationInformation.SettingsFolder, "quicksql.set"));
                settings.Load();

                // Built before the arguments are read, but registered with languages only after
                // the language has been loaded.
                QuickSQLHelper helper = new(settings);

                // A single argument that is not an option is a file to open.
                string file = args.Length == 1 && !args[0].StartsWith("-") ? args[0] : string.Empty;
                // Stays null unless ReadArgs sees -s or -t first; once it is set, Start always
                // opens the main window.
                CommandLineConnectInfo? commandLineConnectInfo = null;

                // With a single file argument, args[0] has no leading '-', so no case matches and
                // false comes back. A true result (-i, or help closed without picking a mode) ends
                // Main before its final Save; -i saves on its own.
                if (ReadArgs(args, true, ref commandLineConnectInfo))
                    return;

                // Loaded only after the arguments are read. ShowHelp loads it itself because it
                // runs before this point.
                Reflection.LoadLanguageFromSetting(languages, settings);

                #region Ask document folder if not exists
                // Cancelling the folder prompt quits before anything is saved.
                if (!Directory.Exists(settings.DocumentsFolder))
                {
                    FrmDocumentsFolder folder = new(settings.DocumentsFolder, languages);

                    if (folder.ShowDialog() == DialogResult.OK)
                    {
                        settings.DocumentsFolder = folder.DocumentsFolder;
                    }
                    else
                        return;
                }
                #endregion

                languages.AddLanguagesObject(helper);

                #region Open data file (.csv, .xml)
                if (!string.IsNullOrWhiteSpace(file))
                {
                    bool cancelExecute = true;
                    // Becomes the query-file path for .sql/.txt and empty in every other case, so
                    // a .csv, .xml or .lnk path never reaches the main window.
                    file = ParseFile(file, ref commandLineConnectInfo, ref cancelExecute);

                    if (cancelExecute)
                    {
                        settings.Save();

                        return;
                    }
                }
                #endregion

                // One loader is shared by every window Start opens; it only begins loading plugins
                // when the start screen is chosen.
                PluginZipLoader pluginLoader = new(new DirectoryInfo(ApplicationInformation.TempPluginsFolder), ApplicationInformation.PluginsFolders);

                // A mode from -m, a query file or the help dialog wins over the saved mode.
                Start(overrideMode ?? settings.StartUpMode, commandLineConnectInfo, helper, pluginLoader, file);
                // Reached only after Start returns, which is after its last Application.Run has
                // ended.
                settings.Save();
            }
        }

        #region Start
        /// <summary>
        /// Start the application in the specified mode.<br />
        /// If a <seealso cref="CommandLineConnectInfo"/> is passed the connection settings will be applied
        /// </summary>
        private static void Start(StartUpMode startUpMode, CommandLineConnectInfo? commandLineConnectInfo, QuickSQLHelper helper, PluginZipLoader pluginLoader, string file)
        {
            // no commandLine Connect info and start up mode is Start
            if (commandLineConnectInfo is null && startUpMode is StartUpMode.StartScreen)
            {
                // Loading starts before the launcher is shown so plugins can load while the user
                // makes a choice.
                InternalTools.StartLoadingPluginsAsync(pluginLoader);

                FrmLauncher launcher = new(helper, pluginLoader);

                // Blocks until the launcher closes; only after that does its Result say what to
                // open next.
                Application.Run(launcher);

                var result = launcher.Result;

                switch (result.StartOption)
                {
                    // Nothing else opens, and Main then saves the settings.
                    case StartOption.Exit:
                        {
                            break;
                        }

                    case StartOption.Default:
                    case StartOption.OpenQueryFile:
                        {
                            // Only OpenQueryFile carries a file name; Default clears file so a
                            // value passed in from the command line is not reopened.
                            file = result.StartOption == StartOption.OpenQueryFile ? result.FileName : string.Empty;
                            // commandLineConnectInfo is always null on this branch, so the window
                            // gets no command-line connection.
                            FrmQuickSQL frmQuickSQL = new FrmQuickSQL(helper, pluginLoader, commandLineConnectInfo, file);

                            // If connected open the screen
                            if (result.DatabaseConnect is not null)
                            {
                                // The connection is applied in this order, current connection,
                                // database-changed event, then finished-connecting, before Run, so
                                // the window opens already connected.
                                helper.SetCurrentConnectBase(frmQuickSQL, launcher.Result.DatabaseConnect);
                                frmQuickSQL.InvokeDatabaseChanged(launcher.Result.DatabaseConnect);
                                frmQuickSQL.FinishedConnecting(launcher.Result.DatabaseConnect);
                            }

                            Application.Run(frmQuickSQL);

                            break;
                        }

                    // The data file opens in its own result window, and the main window is not
                    // opened.
                    case StartOption.OpenDataFile:
                        {
                            OpenDataFile(result.FileName);
                            break;
                        }

                    case StartOption.Login:
                        {
                            // Calling Start again with Login and the still-null connect info lands
                            // in the login branch below.
                            Start(StartUpMode.Login, commandLineConnectInfo, helper, pluginLoader, file);
                            break;
                        }

                    case StartOption.InstallUpdate:
                        {
                            // The file named by the launcher is started with /SILENT and the runas
                            // verb, and this process goes on to return to Main.
                            ProcessStartInfo processStartInfo = new(result.FileName, "/SILENT");
                            processStartInfo.Verb = "runas";
                            Process.Start(processStartInfo);

                            break;
                        }
                }

                return;
            }

            // Not command line arguments and start up mode is Login
            if (commandLineConnectInfo is null && startUpMode is StartUpMode.Login)
            {
                // Cancelling the login dialog ends Start without opening any window.
                FrmLogin login = new(helper, pluginLoader);

                if (login.ShowDialog() == DialogResult.OK)
                {
                    // A file from the command line is not opened on this path.
                    FrmQuickSQL frmQuickSQL = new(helper, pluginLoader, commandLineConnectInfo, string.Empty);

                    // If connected open the screen
                    if (login.DatabaseConnect is not null)
                    {
                        helper.SetCurrentConnectBase(frmQuickSQL, login.DatabaseConnect);
                        frmQuickSQL.InvokeDatabaseChanged(login.DatabaseConnect);
                        frmQuickSQL.FinishedConnecting(login.DatabaseConnect);
                    }

                    Application.Run(frmQuickSQL);
                }

                return;
            }

            // Command line arguments and/or start up mode is MainScreen
            if (commandLineConnectInfo is not null || startUpMode is StartUpMode.MainWindow)
            {
                Application.Run(new FrmQuickSQL(helper, pluginLoader, commandLineConnectInfo, file));
            }
        }
        #endregion

        #region ParseFile
        /// <summary>
        /// Returns the path the main window should open, or an empty string, and sets cancelExecute
        /// by extension. The extension is lower-cased, so "Data.CSV" is handled as .csv.
        /// </summary>
        private static string ParseFile(string fileName, ref CommandLineConnectInfo? commandLineConnectInfo, ref bool cancelExecute)
        {
            switch (Path.GetExtension(fileName).ToLower())
            {
                case ".csv":
                case ".xml":
                    {
                        // cancelExecute stays as the caller set it (true), so Main saves and exits
                        // once this result window closes.
                        OpenDataFile(fileName);
                        break;
                    }

                case ".sql":
                case ".txt":
                    {
                        if (File.Exists(fileName))
                        {
                            // The query file opens in the main window, so the start goes on there.
                            cancelExecute = false;
                            overrideMode = StartUpMode.MainWindow;
                            return fileName;
                        }

                        // A missing query file ends up here, which leaves cancelExecute true and
                        // returns an empty string.
                        break;
                    }

                case ".lnk":
                    {
                        // For the arguments -t mssql -s "my server", the pattern gives -t, mssql,
                        // -s and my server, with group 1 holding the quoted text without its
                        // quotes. An -i in a shortcut still returns true and so still cancels.
                        ShortcutFile shortcutFile = new(fileName);
                        // Shortcut arguments are split on spaces outside quotes, so a quoted value
                        // with spaces stays one argument; install is not allowed here.
                        cancelExecute = ReadArgs(System.Text.RegularExpressions.Regex.Matches(shortcutFile.Arguments, "\"([^\"]*)\"|\\S+").Cast<System.Text.RegularExpressions.Match>()
                            .Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray(), false, ref commandLineConnectInfo);

                        break;
                    }
            }

            // Extensions not listed above fall through with cancelExecute untouched.
            return string.Empty;
        }
        #endregion

        #region OpenDataFile
        /// <summary>
        /// Shows a saved result file in its own message loop. Only an IOException is caught and
        /// shown; any other exception still goes up to the caller.
        /// </summary>
        private static void OpenDataFile(string fileName)
        {
            try
            {
                // Loaded on a pool thread: a dialog shown before may have left this thread a
                // synchronization context, which the load would wait for while this thread waits for
                // the load. A failure inside the task is thrown as it is, so the IOException handler
                // below shows it.
                var task = Task.Run(() => SqlQueryResult.FromFileAsync(fileName));
                task.GetAwaiter().GetResult();

                // The task has already finished at this point, so Result returns at once.
                SqlQueryResult? sqlResult = task.Result;
                // This loader is separate from the one Main creates, because a data file can be
                // opened from ParseFile before that one exists.
                PluginZipLoader pluginLoader = new(new DirectoryInfo(ApplicationInformation.TempPluginsFolder), ApplicationInformation.PluginsFolders);

                // A null result opens no window and shows no message.
                if (sqlResult is not null)
                {
                    Application.Run(new FrmSQLResult(sqlResult, null, languages, settings, pluginLoader, null));
                }
            }
            catch (IOException)
            {
                MessageBox.Show(languages["frer", false], ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region ReadArgs

        /// <summary>
        /// Read info from commandline arguments<br />
        /// <em>Example: BeldeRex.QuickSQL.exe -t mssql -s localhost -u sa -p haslo.</em>
        /// </summary>
        /// <param name="args">Arguments passed by the commandline</param>
        /// <param name="allowInstall">If is <see cref="true"/> this method can install a language</param>
        /// <param name="commandLineConnectInfo">If the argument "connect" is used and the info needed to connect is provided a <seealso cref="CommandLineConnectInfo"/> object will be created with that data</param>
        /// <returns>Returns <see cref="true"/> if a argument is used that cancels the execute (install language, open help, etc...)</returns>
        private static bool ReadArgs(string[] args, bool allowInstall, ref CommandLineConnectInfo? commandLineConnectInfo)
        {
            // An empty or null array means no option was given, so execution goes on.
            if (args is null || !args.Any())
                return false;

            bool cancelExecute = false;

            // Only args[0] picks the case, and its comparison ignores case. For example, "-u sa -t
            // mssql" matches nothing, because args[0] is -u.
            switch (args[0].ToLower())
            {
                #region Install
                case "-i":
                    {
                        // When called from a shortcut, the culture is left unchanged, but the run
                        // is still cancelled.
                        if (allowInstall)
                        {
                            // Saved right away because Main returns before its own Save once this
                            // method returns true.
                            settings.CultureName = args[1];
                            settings.UseSystemCulture = false;
                            settings.Save();
                        }

                        cancelExecute = true;
                        break;
                    }
                #endregion

                #region Help
                case "-h":
                case "-help":
                    {
                        // True unless the user picks a start-up mode button in the dialog.
                        cancelExecute = ShowHelp(languages, settings);
                        break;
                    }
                #endregion

                #region Main form
                case "-m":
                    {
                        // The value is matched as typed: "-m main" gives MainWindow, while "-m
                        // Main" or an unknown word gives null, which keeps the saved mode.
                        overrideMode = args[1] switch
                        {
                            "start" => StartUpMode.StartScreen,
                            "main" => StartUpMode.MainWindow,
                            "login" => StartUpMode.Login,
                            _ => null
                        };

                        break;
                    }
                #endregion

                #region Connect
                case "-s":
                case "-t":
                    {
                        // The whole argument array is passed on, so the constructor reads the
                        // remaining options itself.
                        commandLineConnectInfo = new CommandLineConnectInfo(args);
                        break;
                    }
                    #endregion
            }

            return cancelExecute;
        }
        #endregion

        #region ShowHelp
        /// <summary>
        /// Builds the option list and examples, shows them in a task dialog with one button per
        /// start-up mode, and records the chosen mode in overrideMode. Returns true, which ends the
        /// run, when no mode button was chosen.
        /// </summary>
        private static bool ShowHelp(Languages language, QuickSQLSettings settings)
        {
            #region fullString builder
            StringBuilder full = new();
            // Loaded here because ReadArgs runs before Main loads the language.
            Reflection.LoadLanguageFromSetting(language, settings);

            string title = $"BeldeRex QuickSQL {ApplicationInformation.ApplicationVersion}";
            string heading = language.Current == "Nederlands" ? "Opdrachtpromt argumenten" : "Commandline arguments";

            // The option list is written only for the two language names checked here.
            if (language.Current == "Nederlands")
            {
                full.AppendLine("-i [CultureName]\t Wijzig de huidige taalinstelling");
                full.AppendLine("-t [mssql]\t\t Verbind automatisch met een MS SQL Server");
                full.AppendLine("-t [zipbestand]\t Verbind automatisch via een plugin");
                full.AppendLine("-m [start|main|login]\t Kies waarmee de applicatie opent");
                full.AppendLine("-s [server]\t\t Verbind met de server op het opgegeven adres");
                full.AppendLine("-s [bestand]\t Open de database in het opgegeven bestand");
                full.AppendLine("-u [gebruikersnaam]\t Gebruik deze gebruikersnaam tijdens verbinden");
                full.AppendLine("-p [wachtwoord]\t Gebruik dit wachtwoord tijdens verbinden");
                full.AppendLine("-d [database]\t Optioneel. Selecteer de database");
                full.AppendLine("-h, -help\t\t Toon dit bericht");
            }
            else if (language.Current == "English")
            {
                full.AppendLine("-i [CultureName]\t Change the current language");
                full.AppendLine("-t [mssql]\t\t Connect automatically to a MS SQL Server");
                full.AppendLine("-t [zipfile]\t\t Connect automatically using a plugin");
                full.AppendLine("-m [start|main|login]\t Choose the screen to open");
                full.AppendLine("-s [server]\t\t Connect to the server on the specified address");
                full.AppendLine("-s [filename]\t Open the specified database file");
                full.AppendLine("-u [username]\t Use this username for the connection");
                full.AppendLine("-p [password]\t Use this password for the connection");
                full.AppendLine("-d [database]\t Optional. Select the database.");
                // The last line uses Append rather than AppendLine, so the text ends without a
                // trailing line break; the examples block does the same.
                full.Append("-h, -help\t\t Display this message");
            }
            #endregion

            #region example builder
            StringBuilder example = new();

            example.AppendLine("BeldeRex.QuickSQL.exe");
            // The install example shows the first culture name the language set knows.
            example.AppendLine($"BeldeRex.QuickSQL.exe -i {language.CultureNames.First()}");
            example.AppendLine("BeldeRex.QuickSQL.exe -t mssql [-s localhost] [-u sa] [-p password] [-d database]");
            example.AppendLine("BeldeRex.QuickSQL.exe -t plugin.zip [-s source] [-u user] [-p password]");
            example.AppendLine("BeldeRex.QuickSQL.exe -m start");
            example.AppendLine("BeldeRex.QuickSQL.exe -h");
            example.Append("BeldeRex.QuickSQL.exe -help");
            #endregion

            TaskDialogPage page = new()
            {
                Text = full.ToString(),
                Heading = heading,
                Caption = title,
                Icon = new TaskDialogIcon(Properties.Resources.QuickSQLIcon),
                AllowMinimize = true,
                Footnote = new TaskDialogFootnote()
                {
                    Text = ApplicationInformation.Copyright,
                    Icon = new TaskDialogIcon(Properties.Resources.msesite)
                }
            };

            #region Buttons
            // The two true arguments leave each button enabled and let it close the dialog when
            // clicked.
            TaskDialogButton buttonGUI = page.Buttons.Add(language.GetEnumString(StartUpMode.StartScreen), true, true);
            TaskDialogButton buttonMainScreen = page.Buttons.Add(language.GetEnumString(StartUpMode.MainWindow), true, true);
            TaskDialogButton buttonLogin = page.Buttons.Add(language.GetEnumString(StartUpMode.Login), true, true);
            // The saved mode becomes the default button; any other value leaves the dialog with no
            // default.
            TaskDialogButton buttonDefault = settings.StartUpMode switch
            {
                StartUpMode.MainWindow => buttonMainScreen,
                StartUpMode.Login => buttonLogin,
                StartUpMode.StartScreen => buttonGUI,
                _ => null
            };
            #endregion

            page.DefaultButton = buttonDefault;

            // The examples sit in a collapsible section below the footnote, and its button texts
            // come from language placeholders.
            page.Expander.Text = example.ToString();
            page.Expander.CollapsedButtonText = language.PrepareString("%show %example");
            page.Expander.ExpandedButtonText = language.PrepareString("%hide %example");
            page.Expander.Position = TaskDialogExpanderPosition.AfterFootnote;

            // Returns the button that closed the dialog, which can be one other than the three
            // mode buttons, such as when the window is closed.
            var result = TaskDialog.ShowDialog(page, TaskDialogStartupLocation.CenterOwner);

            if (result == buttonMainScreen)
            {
                overrideMode = StartUpMode.MainWindow;
                return false;
            }
            else if (result == buttonLogin)
            {
                overrideMode = StartUpMode.Login;
                return false;
            }
            else if (result == buttonGUI)
            {
                overrideMode = StartUpMode.StartScreen;
                return false;
            }

            // Closing without a mode button cancels, so Main returns before opening any window.
            return true;
        }
        #endregion

        #endregion
    }
}
