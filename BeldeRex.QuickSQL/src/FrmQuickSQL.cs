using System.Data;
using System.Data.Common;
using BeldeRex.Events;
using BeldeRex.Linq;
using BeldeRex.MLI;
using BeldeRex.Plugins;
using BeldeRex.QuickSQL.Engine;
using BeldeRex.QuickSQL.Engine.Files;
using BeldeRex.QuickSQL.Engine.Plugins;
using BeldeRex.QuickSQL.Engine.Result;
using BeldeRex.QuickSQL.Engine.ServerProfiles;
using BeldeRex.QuickSQL.Engine.UI;
using BeldeRex.QuickSQL.Shared;
using BeldeRex.QuickSQL.Shared.Connection;
using BeldeRex.Tools;
using BeldeRex.QuickSQL.Shared.Plugins;
using BeldeRex.QuickSQL.Shared.Plugins.Interfaces;
using BeldeRex.QuickSQL.Shared.Result;

namespace BeldeRex.QuickSQL;

/// <summary>
/// The main window: the SQL documents, each a <see cref="SqlQueryResult"/> shown in a
/// <see cref="UCSqlDocument"/>, and a status line with the connection.
/// </summary>
internal sealed partial class FrmQuickSQL : Form
{
    private readonly QuickSQLHelper helper;
    private readonly PluginZipLoader pluginLoader;
    private readonly CommandLineConnectInfo? commandLineConnectInfo;
    private readonly string file;
    private readonly Languages lng;
    private readonly QueryFolderManager queryFolder;

    /// <summary>
    /// Opens <paramref name="file"/>, or a new document when it is empty, and connects with
    /// <paramref name="commandLineConnectInfo"/> when it is given.
    /// </summary>
    internal FrmQuickSQL(QuickSQLHelper helper, PluginZipLoader pluginLoader, CommandLineConnectInfo? commandLineConnectInfo, string file)
    {
        InitializeComponent();
        Icon = Properties.Resources.QuickSQLIcon;
        this.helper = helper;
        this.pluginLoader = pluginLoader;
        this.commandLineConnectInfo = commandLineConnectInfo;
        this.file = file;
        lng = helper.LanguagesObject;

        documentControl.HandleFormActivation(this);
        documentControl.DocumentChanged += (s, e) => UpdateTitle();
        helper.ConnectionManager.FinishedConnectingToServer += ConnectionManager_FinishedConnectingToServer;
        helper.ConnectionManager.DatabaseChanged += ConnectionManager_DatabaseChanged;
        helper.ConnectionManager.ConnectionStateChanged += ConnectionManager_ConnectionStateChanged;
        helper.ConnectionManager.QueryExcecuted += ConnectionManager_QueryExcecuted;
        helper.ConnectionManager.QueryException += ConnectionManager_QueryException;
        helper.ConnectionManager.HistoryUpdated += ConnectionManager_HistoryUpdated;
        InitializeServerExplorer();
        lng.AddNewFileMethod(SetLanguage, true);
        messageFilter = new();
        ApplySettings();
        FillLanguageMenu();

        queryFolder = new(helper.Settings.DocumentsFolder);
        queryFolder.FolderChanged += (s, e) => OnWindowThread(UpdateDocumentsMenu);
        UpdateDocumentsMenu();
        documentControl.ChangeOnDocumentClose = true;
        documentControl.DocumentOnClose += DocumentControl_DocumentOnClose;
        documentControl.DocumentChanged += (s, e) => SelectActiveEditor();
        documentControl.DocumentsChanged += (s, e) => RemoveClosedEditors();
        FormClosing += FrmQuickSQL_FormClosing;
        AppendKey(ApplicationMessageOptions.NewFile, mnuNew);
        AppendKey(ApplicationMessageOptions.OpenFile, mnuOpen);
        AppendKey(ApplicationMessageOptions.SaveFile, mnuSave);
        AppendKey(ApplicationMessageOptions.Close, mnuClose);
        lng.AddNewFile(new()
        {
            { mnuNew, "newdoc" },
            { mnuOpen, "opendoc" },
            { mnuDocuments, "docs" },
            { mnuSave, "savedoc" },
            { mnuSaveAs, "savedocas" },
            { mnuClose, "closedoc" },
        });
        AppendKey(ApplicationMessageOptions.Run, mnuExecute);
    }

    /// <summary>
    /// Routes the program's keys (<see cref="Shared.ApplicationMessageOptions"/>) to this window's commands.
    /// </summary>
    private readonly MessageFilterHelper messageFilter;

    private void SetLanguage()
    {
        mnuFile.Text = lng["file", false];
        mnuView.Text = lng["view", false];
        mnuTools.Text = lng["tools", false];
        mnuHelp.Text = lng["help", false];
        mnuServerExplorer.Text = lng["srvexp", false];
        cBDatabases.ToolTipText = lng["db", false];
        btnDisconnect.Text = lng["discon", false];
        mnuQuery.Text = lng["qrym", false];
        mnuExecute.Text = tsbExecute.Text = lng["exec", false];
        mnuHistory.Text = lng["hist", false];
        UpdateStatus();
        mnuCreateShortcut.Text = lng["crshct", false];
        mnuLanguage.Text = lng["lng", false];
        mnuSettings.Text = lng["set", false] + "…";
        mnuAbout.Text = lng["abt", false] + " " + ApplicationInformation.ApplicationName;
        FillServerExplorer();
    }

    /// <summary>
    /// The connection of this window, or null without one.
    /// </summary>
    internal DatabaseConnectBase? DatabaseConnect { get; set; }

    #region Documents

    protected override async void OnLoad(EventArgs e)
    {
        base.OnLoad(e);

        if (string.IsNullOrWhiteSpace(file))
            NewDocument();
        else
            await OpenDocumentAsync(file);

        if (commandLineConnectInfo is not null)
            await ConnectAsync(commandLineConnectInfo);

        await AddToolPluginItemsAsync();
    }

    /// <summary>
    /// Adds an empty document, named with the first number that neither a file in the documents
    /// folder nor an open document has.
    /// </summary>
    private void NewDocument() => AddDocument(new SqlQueryResult(string.Empty, FreeDocumentName(lng["qry", false], 1)));

    /// <summary>
    /// The first file name <paramref name="baseName"/> with a number from <paramref name="first"/>
    /// on (none for 0) in the documents folder that neither a file there nor an open document has.
    /// </summary>
    private string FreeDocumentName(string baseName, int first)
    {
        string name;
        for (int i = first; ; i++)
        {
            name = baseName + (i == 0 ? string.Empty : i.ToString()) + ".sql";
            if (!queryFolder.DoesFileExist(name) && !Queries.Any(q => Path.GetFileName(q.FileName) == name))
                return Path.Combine(helper.Settings.DocumentsFolder, name);
        }
    }

    /// <summary>
    /// Adds a document with the query of a .sql or .txt file.
    /// </summary>
    private async Task OpenDocumentAsync(string fileName)
    {
        try
        {
            AddDocument(await SqlQueryResult.FromFileAsync(fileName));
        }
        catch (IOException)
        {
            MessageBox.Show(this, lng["frer", false], ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void AddDocument(SqlQueryResult result)
    {
        // The editor is made first: activating the document shows it.
        UCSqlDocument editor = new(result);
        editor.SetContextMenu(lng, true);
        editor.HandleDragEnter(Editor_DragEnter);
        editor.HandleDragDrop(Editor_DragDrop);
        editor.TextChanged += (s, e) => ShowSavedState();
        pnlDocuments.Controls.Add(editor);
        documentControl.AddDocument(result, true);
    }

    /// <summary>
    /// The active document's text box takes the focus, so typing goes into it.
    /// </summary>
    private void SelectActiveEditor()
        => pnlDocuments.Controls.OfType<UCSqlDocument>().FirstOrDefault(d => d.Query == documentControl.ActiveDocument)?.Controls[0].Select();

    /// <summary>
    /// The queries of the open documents.
    /// </summary>
    private IEnumerable<SqlQueryResult> Queries => documentControl.Documents.OfType<SqlQueryResult>();

    /// <summary>
    /// A closed document's editor goes with it. Without documents the window itself keeps the
    /// focus, so its keys still work.
    /// </summary>
    private void RemoveClosedEditors()
    {
        foreach (var editor in pnlDocuments.Controls.OfType<UCSqlDocument>().Where(d => !documentControl.Documents.Contains(d.Query)).ToArray())
            editor.Dispose();
        if (!Queries.Any())
            Focus();
    }

    /// <summary>
    /// Shows the active document's title, with its "*" while it has unsaved changes.
    /// </summary>
    private void ShowSavedState()
    {
        documentControl.Invalidate();
        UpdateTitle();
    }

    /// <summary>
    /// Saves the active document to its file, asking for the file when it has none yet or when
    /// <paramref name="saveAs"/> is set.
    /// </summary>
    private void SaveDocument(bool saveAs)
    {
        if (documentControl.ActiveDocument is not SqlQueryResult result)
            return;

        string fileName = result.FileName;
        if (saveAs || !File.Exists(fileName))
        {
            using SaveFileDialog dialog = new()
            {
                InitialDirectory = File.Exists(fileName) ? Path.GetDirectoryName(fileName) : helper.Settings.DocumentsFolder,
                FileName = Path.GetFileName(fileName),
                Filter = $"SQL {lng["fls", false]} (*.sql)|*.sql"
            };
            if (dialog.ShowDialog(this) != DialogResult.OK)
                return;
            fileName = dialog.FileName;
        }

        using (StreamWriter writer = new(fileName))
            writer.Write(result.Sql);
        result.FileName = fileName;
        result.SetSaved(true);
        ShowSavedState();
    }

    /// <summary>
    /// An unsaved document closes only when FrmSaveUnsavedChanges is not cancelled.
    /// </summary>
    private void DocumentControl_DocumentOnClose(object sender, DocumentEventArgs e)
    {
        if (e.Document is SqlQueryResult { Unsaved: true } result)
        {
            using FrmSaveUnsavedChanges dialog = new(result, lng);
            e.Cancel = dialog.ShowDialog(this) == DialogResult.Cancel;
        }
    }

    /// <summary>
    /// With unsaved documents the window asks once for all of them, and stays open when cancelled.
    /// </summary>
    private void FrmQuickSQL_FormClosing(object sender, FormClosingEventArgs e)
    {
        var unsaved = Queries.Where(q => q.Unsaved).ToArray();
        if (unsaved.Length == 0)
            return;
        using FrmSaveUnsavedChanges dialog = new(unsaved, lng);
        e.Cancel = dialog.ShowDialog(this) == DialogResult.Cancel;
    }

    /// <summary>
    /// Lists the documents folder's .sql files in the File menu.
    /// </summary>
    private void UpdateDocumentsMenu()
    {
        mnuDocuments.DropDownItems.Clear();
        foreach (var queryFile in queryFolder.Files.OrderBy(f => f.Name))
            mnuDocuments.DropDownItems.Add(queryFile.Name, Properties.Resources.sql, async (s, e) => await OpenDocumentAsync(queryFile.FullName));
        mnuDocuments.Enabled = mnuDocuments.HasDropDownItems;
    }

    /// <summary>
    /// The .sql and .txt files of a drag.
    /// </summary>
    private static string[] DraggedFiles(IDataObject data)
        => data.GetData(DataFormats.FileDrop) is string[] files
            ? files.Where(f => f.EndsWith(".sql", StringComparison.OrdinalIgnoreCase) || f.EndsWith(".txt", StringComparison.OrdinalIgnoreCase)).ToArray()
            : [];

    /// <summary>
    /// Files are taken as a copy; other drags are left to the editor.
    /// </summary>
    private void Editor_DragEnter(object sender, DragEventArgs e)
    {
        if (e.Data.GetDataPresent(DataFormats.FileDrop))
            e.Effect = DraggedFiles(e.Data).Length > 0 ? DragDropEffects.Copy : DragDropEffects.None;
    }

    private async void Editor_DragDrop(object sender, DragEventArgs e)
    {
        foreach (string fileName in DraggedFiles(e.Data))
            await OpenDocumentAsync(fileName);
    }

    /// <summary>
    /// A key of the program runs the menu item while this window has the focus.
    /// </summary>
    private void AppendKey(ApplicationMessageOptions option, ToolStripMenuItem item)
        => messageFilter.Append(option, () =>
        {
            if (ContainsFocus)
                item.PerformClick();
        });

    private void MnuNew_Click(object sender, EventArgs e) => NewDocument();

    private async void MnuOpen_Click(object sender, EventArgs e)
    {
        using OpenFileDialog dialog = new() { Filter = $"SQL {lng["fls", false]} (*.sql;*.txt)|*.sql;*.txt", InitialDirectory = helper.Settings.DocumentsFolder };
        if (dialog.ShowDialog(this) == DialogResult.OK)
            await OpenDocumentAsync(dialog.FileName);
    }

    private void MnuSave_Click(object sender, EventArgs e) => SaveDocument(false);

    private void MnuSaveAs_Click(object sender, EventArgs e) => SaveDocument(true);

    private void MnuClose_Click(object sender, EventArgs e)
    {
        if (documentControl.ActiveDocument is { } document)
            documentControl.PerformCloseDocument(document);
    }

    private void UpdateTitle()
    {
        var document = documentControl.ActiveDocument;
        Text = document is null ? ApplicationInformation.ApplicationName : $"{document.Title} - {ApplicationInformation.ApplicationName}";
    }

    #endregion

    #region Connection

    /// <summary>
    /// Connects with the command line's values: "mssql" (or no type) is SQL Server, any other type
    /// names the zip file of a connection plugin.
    /// </summary>
    private async Task ConnectAsync(CommandLineConnectInfo info)
    {
        DatabaseConnectPlugin? plugin = null;
        if (!string.IsNullOrWhiteSpace(info.ServerType) && !info.ServerType.Equals("mssql", StringComparison.OrdinalIgnoreCase))
        {
            plugin = (await pluginLoader.GetConnectPluginAsync())
                .FirstOrDefault(p => p.ZipPluginInfo.File.Name.Equals(info.ServerType, StringComparison.OrdinalIgnoreCase));
            if (plugin is null)
            {
                MessageBox.Show(this, lng["pinf", "%1", info.ServerType], ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        var connection = helper.CreateConnection(plugin, pluginLoader, info.Source, info.UserName, info.UserPassword);
        // Heard on the connection itself, as the login does: a connection that reports Closed
        // before its error has already left the connection manager.
        connection.ConnectionException += Connection_ConnectionException;
        helper.SetCurrentConnectBase(this, connection);
        lblState.Text = lng.GetEnumString(ConnectionState.Connecting);
        helper.ConnectionManager.StartConnecting(connection, info.Database);
    }

    /// <summary>
    /// Shows the connection's database; may be called from any thread.
    /// </summary>
    internal void InvokeDatabaseChanged(DatabaseConnectBase connection)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new Action(() => InvokeDatabaseChanged(connection)));
            return;
        }
        if (readingTables)
            return;
        lblConnection.Text = connection.ToString();
        FillServerExplorer();
    }

    /// <summary>
    /// Shows the connection and its state once it is made; may be called from any thread.
    /// </summary>
    internal void FinishedConnecting(DatabaseConnectBase connection)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new Action(() => FinishedConnecting(connection)));
            return;
        }
        lblConnection.Text = connection.ToString();
        lblState.Text = lng.GetEnumString(connection.State);
        FillServerExplorer();
        UpdateQueries();
    }

    private void ConnectionManager_FinishedConnectingToServer(object sender, EventArgs e)
    {
        if (sender == DatabaseConnect)
            FinishedConnecting(DatabaseConnect);
    }

    private void ConnectionManager_DatabaseChanged(object sender, EventArgs e)
    {
        if (sender == DatabaseConnect)
            InvokeDatabaseChanged(DatabaseConnect);
    }

    /// <summary>
    /// A closed connection has been dropped by the connection manager, so the window is left
    /// without one.
    /// </summary>
    private void ConnectionManager_ConnectionStateChanged(object sender, StateChangeEventArgs e)
    {
        if (sender == DatabaseConnect && e.CurrentState == ConnectionState.Closed)
            OnWindowThread(SetDisconnected);
    }

    /// <summary>
    /// The connection error is shown, and the failed connection dropped.
    /// </summary>
    private void Connection_ConnectionException(object sender, ExceptionEventArgs e) => OnWindowThread(() =>
    {
        helper.ConnectionManager.RemoveConnection((DatabaseConnectBase)sender);
        SetDisconnected();
        MessageBox.Show(this, e.Exception.Message, lng["conerr"], MessageBoxButtons.OK, MessageBoxIcon.Error);
    });

    private void SetDisconnected()
    {
        DatabaseConnect = null;
        UpdateStatus();
        FillServerExplorer();
    }

    private void OnWindowThread(Action action)
    {
        if (!IsDisposed && IsHandleCreated)
            BeginInvoke(action);
    }

    #endregion

    #region Settings, language, about and shortcut

    /// <summary>
    /// Applies the settings that this window and its connection use: on top, closing the last
    /// document and keeping a history of results.
    /// </summary>
    private void ApplySettings()
    {
        TopMost = helper.Settings.MainFormAlwaysOnTop;
        documentControl.AllowClosingLastDocument = helper.Settings.AllowClosingLastDocument;
        if (DatabaseConnect is not null)
            DatabaseConnect.EnableHistory = helper.Settings.EnableHistory;
    }

    /// <summary>
    /// Stores the values of <see cref="FrmSettings"/> closed with OK, saves and applies them; later
    /// windows and connections read them from the settings.
    /// </summary>
    private async void MnuSettings_Click(object sender, EventArgs e)
    {
        // The Plugins page lists what the loader has found in the plugin folders.
        await pluginLoader.GetPluginsAsync();
        using FrmSettings frmSettings = new(lng, helper.Settings, pluginLoader);
        if (frmSettings.ShowDialog(this) != DialogResult.OK)
            return;

        var settings = helper.Settings;
        settings.MainFormAlwaysOnTop = frmSettings.MainWindowTopMost;
        settings.UseSystemCulture = frmSettings.UseSystemLanguage;
        // A chosen language is kept by the first culture of its file, as the Language menu keeps it.
        if (!frmSettings.UseSystemLanguage)
            settings.CultureName = LanguagesTools.GetCulturesFromStream(File.OpenRead(Path.Combine(lng.Folder, frmSettings.Language + ".msel"))).First();
        settings.AlwaysUseWindowsAuthentication = frmSettings.UseWindowsAuthentication;
        settings.AlwaysAllowQueryEdit = frmSettings.AlwaysAllowQueryEdit;
        settings.ResultDefaultOnTop = frmSettings.ResultDefaultOnTop;
        settings.ShowSystemDatabases = frmSettings.ShowSystemDatabase;
        settings.ShowNullValueAsNull = frmSettings.ShowNullValueAsNull;
        settings.DateTimeFormat = frmSettings.DateFormat;
        settings.EnableHistory = frmSettings.EnableHistory;
        settings.AllowClosingLastDocument = frmSettings.AllowClosingLastDocument;
        settings.OpenTableQueryInNewTab = frmSettings.TableQueryNewTab;
        settings.StartUpMode = frmSettings.StartUpMode;
        settings.Save();

        Reflection.LoadLanguageFromSetting(lng, settings);
        ApplySettings();
    }

    /// <summary>
    /// The items are made anew at each opening, so their check marks follow the settings.
    /// </summary>
    private void MnuLanguage_DropDownOpening(object sender, EventArgs e) => FillLanguageMenu();

    private void FillLanguageMenu()
    {
        mnuLanguage.DropDownItems.ReplaceRange(lng.GetLanguageMenuItems(helper.Settings));
        // Added after the item's own handler, so the language it has set is kept.
        foreach (ToolStripItem item in mnuLanguage.DropDownItems)
            item.Click += (s, e) => helper.Settings.Save();
    }

    /// <summary>
    /// Shows <see cref="FrmAbout"/> with the plugins the loader finds.
    /// </summary>
    private async void MnuAbout_Click(object sender, EventArgs e)
    {
        await pluginLoader.GetPluginsAsync();
        using FrmAbout frmAbout = new(lng, pluginLoader, TopMost);
        frmAbout.ShowDialog(this);
    }

    /// <summary>
    /// Asks where the shortcut goes, then shows <see cref="FrmShortcut"/> with this window's
    /// connection and the program's own icons, and writes the shortcut it is closed with.
    /// </summary>
    private void MnuCreateShortcut_Click(object sender, EventArgs e)
    {
        using SaveFileDialog dialog = new() { Filter = lng["shct", false] + "|*.lnk", DefaultExt = "lnk" };
        if (dialog.ShowDialog(this) != DialogResult.OK)
            return;

        var connection = DatabaseConnect;
        CommandLineConnectInfo connectInfo = connection is null
            ? new(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty)
            : new(ServerProfile.GetServerProfileAttribute(connection)?.Name, connection.DataSource, connection.User, connection.Password, connection.Database);
        FileInfo applicationFile = new(typeof(FrmQuickSQL).Assembly.Location);
        using FrmShortcut frmShortcut = new(lng, helper.Settings, pluginLoader, applicationFile, new FileInfo(dialog.FileName), TopMost, connectInfo);
        if (frmShortcut.ShowDialog(this) == DialogResult.OK)
            ShortcutFile.CreateShortcut(frmShortcut.ShortcutFile, frmShortcut.ApplicationFile, frmShortcut.ArgsLine, frmShortcut.IconFileName, frmShortcut.IconIndex)?.Dispose();
    }

    #endregion

    #region Tool plugins

    /// <summary>
    /// Lists the tool plugins that have a menu item in the Tools menu, each checked while it runs.
    /// </summary>
    private async Task AddToolPluginItemsAsync()
    {
        await pluginLoader.GetPluginsAsync();
        foreach (var info in pluginLoader.GetPlugins<IDatabaseToolPlugin>().Where(p => p.HasMenuItem))
        {
            Image? image = info.MenuItemImage is null ? null : Image.FromStream(new MemoryStream(info.MenuItemImage));
            mnuTools.DropDownItems.Add(new ToolStripMenuItem(info.MenuItemText, image, ToolPluginItem_Click) { Tag = info });
        }
        pluginLoader.PluginStarted += PluginLoader_PluginStarted;
        pluginLoader.PluginStopped += PluginLoader_PluginStopped;
        mnuTools.DropDownOpening += MnuTools_DropDownOpening;
    }

    private IEnumerable<ToolStripMenuItem> ToolPluginItems
        => mnuTools.DropDownItems.OfType<ToolStripMenuItem>().Where(i => i.Tag is ZipPluginInfo<QuickSqlPluginBase>);

    /// <summary>
    /// A tool works on the window's connection, so it can be chosen only while there is one.
    /// </summary>
    private void MnuTools_DropDownOpening(object sender, EventArgs e)
    {
        foreach (var item in ToolPluginItems)
            item.Enabled = DatabaseConnect is not null;
    }

    /// <summary>
    /// Starts the tool on the window's connection; a tool that does not support it, or does not
    /// load, is told in a message.
    /// </summary>
    private async void ToolPluginItem_Click(object sender, EventArgs e)
    {
        var info = (ZipPluginInfo<QuickSqlPluginBase>)((ToolStripItem)sender).Tag;
        if (DatabaseConnect is null)
            return;
        try
        {
            var contract = PluginZipLoader.GetContract(lng, ApplicationInformation.SettingsFolder, info.File.DirectoryName,
                pluginLoader.PluginExtractFolder(info), helper.Settings.EnableHistory);
            await pluginLoader.StartDatabaseToolAsync(info, contract, DatabaseConnect);
        }
        catch (Exception ex) when (ex is UnsupportedConnectionException or PluginLoadException)
        {
            MessageBox.Show(this, ex.Message, info.MenuItemText, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void PluginLoader_PluginStarted(object sender, EventArgs e) => SetToolPluginChecked(sender, true);

    private void PluginLoader_PluginStopped(object sender, EventArgs e) => SetToolPluginChecked(sender, false);

    private void SetToolPluginChecked(object plugin, bool started) => OnWindowThread(() =>
    {
        foreach (var item in ToolPluginItems.Where(i => ((ZipPluginInfo<QuickSqlPluginBase>)i.Tag).Plugin == plugin))
            item.Checked = started;
    });

    #endregion

    #region Server explorer

    /// <summary>
    /// Set while the explorer reads the tables of a database: a connection may change to that
    /// database and back for it, which must not rebuild the explorer.
    /// </summary>
    private bool readingTables;

    /// <summary>
    /// The explorer's icons, and its width and visibility from the settings.
    /// </summary>
    private void InitializeServerExplorer()
    {
        tableContainer.LanguagesObject = lng;
        tvTables.ImageList = new ImageList();
        ImageListHelper.AddImage(tvTables.ImageList, "database", Properties.Resources.database);
        ImageListHelper.AddImage(tvTables.ImageList, "folder", Properties.Resources.folderclosed);
        ImageListHelper.AddImage(tvTables.ImageList, "table", Properties.Resources.table);
        // A width of 0 has never been set: the designer's width stays.
        if (helper.Settings.TableContainerWidth > 0)
            tableContainer.Width = helper.Settings.TableContainerWidth;
        mnuServerExplorer.Checked = helper.Settings.TableContainerVisible;
        MnuServerExplorer_CheckedChanged(mnuServerExplorer, EventArgs.Empty);
    }

    /// <summary>
    /// Lists the databases of the open connection in the explorer and the tool bar, the current
    /// one chosen and opened; both are empty without an open connection.
    /// </summary>
    private void FillServerExplorer()
    {
        var connection = DatabaseConnect?.State == ConnectionState.Open ? DatabaseConnect : null;
        string[] databases = connection?.Databases ?? [];
        string database = connection?.Database ?? string.Empty;

        tvTables.BeginUpdate();
        tvTables.Nodes.Clear();
        foreach (string name in databases)
        {
            // The empty child makes the node openable; its tables are read when it is opened.
            tvTables.Nodes.Add(name, name, "database", "database").Nodes.Add(string.Empty);
        }
        tvTables.SelectedNode = tvTables.Nodes[database];
        tvTables.SelectedNode?.Expand();
        tvTables.EndUpdate();

        cBDatabases.Items.Clear();
        cBDatabases.Items.AddRange(databases);
        cBDatabases.SelectedItem = database;
        cBDatabases.Enabled = connection?.CanChangeDatabase ?? false;
        btnDisconnect.Enabled = DatabaseConnect is not null;
    }

    /// <summary>
    /// Reads the tables and the views of a database node that is opened.
    /// </summary>
    private void TvTables_BeforeExpand(object sender, TreeViewCancelEventArgs e)
    {
        if (e.Node.Level != 0 || DatabaseConnect is null)
            return;
        Dictionary<string, TableType> tables;
        readingTables = true;
        try
        {
            tables = DatabaseConnect.GetTablesInDatabase(e.Node.Text, true);
        }
        finally
        {
            readingTables = false;
        }
        e.Node.Nodes.Clear();
        AddTablesNode(e.Node, lng["tbls", false], null, tables, TableType.BaseTable);
        // ShowTablesContextMenu knows the views by this tag of their parent.
        AddTablesNode(e.Node, lng["vws", false], "VWTAG", tables, TableType.View);
    }

    private static void AddTablesNode(TreeNode databaseNode, string text, string? tag, Dictionary<string, TableType> tables, TableType type)
    {
        TreeNode node = databaseNode.Nodes.Add(text, text, "folder", "folder");
        node.Tag = tag;
        foreach (var table in tables.Where(t => t.Value == type))
            node.Nodes.Add(table.Key, table.Key, "table", "table");
    }

    private void TvTables_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
    {
        if (e.Button != MouseButtons.Right || e.Node.Level != 2 || DatabaseConnect is null)
            return;
        TreeNode node = e.Node;
        node.ShowTablesContextMenu(e.Location, Properties.Resources.sql, Properties.Resources.sqlexc, DatabaseConnect,
            sql => SetTableQuery(node, sql),
            (sql, fileName) => ExecuteTableQuery(node, sql, fileName));
    }

    private void TvTables_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
    {
        if (e.Button == MouseButtons.Left && e.Node.Level == 2 && DatabaseConnect is not null)
            SetTableQuery(e.Node, DatabaseConnect.GetSelectFromTableSql(e.Node.Text));
    }

    /// <summary>
    /// A table's statements name no database, so the connection changes to the table's own
    /// database first.
    /// </summary>
    private void UseDatabaseOf(TreeNode tableNode)
    {
        string database = tableNode.Parent.Parent.Text;
        if (DatabaseConnect!.CanChangeDatabase && database != DatabaseConnect.Database)
            ChangeDatabase(database);
    }

    /// <summary>
    /// A database that is gone or may not be used is told as a query's error is, and the
    /// connection stays on its database.
    /// </summary>
    private void ChangeDatabase(string database)
    {
        try
        {
            DatabaseConnect!.ConnectToDatabase(database);
        }
        catch (DbException ex)
        {
            ConnectionManager_QueryException(DatabaseConnect, new ExceptionEventArgs(ex));
        }
    }

    /// <summary>
    /// Puts a statement of a table into a new document, or into the active one when
    /// <see cref="QuickSQLSettings.OpenTableQueryInNewTab"/> is off.
    /// </summary>
    private void SetTableQuery(TreeNode tableNode, string sql)
    {
        UseDatabaseOf(tableNode);
        var editor = pnlDocuments.Controls.OfType<UCSqlDocument>().FirstOrDefault(d => ReferenceEquals(d.Query, documentControl.ActiveDocument));
        if (helper.Settings.OpenTableQueryInNewTab || editor is null)
            AddDocument(new SqlQueryResult(sql, FreeDocumentName(Extensions.GetSafeFilename(tableNode.Text), 0)));
        else
            editor.SetQuery(sql);
    }

    /// <summary>
    /// Runs a statement of a table (DESCRIBE); its result window opens as any query's does
    /// (<see cref="ConnectionManager_QueryExcecuted"/>), and so is its error shown.
    /// </summary>
    private async void ExecuteTableQuery(TreeNode tableNode, string sql, string fileName)
    {
        UseDatabaseOf(tableNode);
        try
        {
            await DatabaseConnect!.ExecuteSqlAsync<SqlQueryResult>(sql, fileName);
        }
        catch (DbException)
        {
        }
    }

    private void CBDatabases_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (cBDatabases.SelectedItem is string database && DatabaseConnect is not null && database != DatabaseConnect.Database)
            ChangeDatabase(database);
    }

    /// <summary>
    /// The window shows itself disconnected when the closed connection reports its state.
    /// </summary>
    private void BtnDisconnect_Click(object sender, EventArgs e) => DatabaseConnect?.Disconnect();

    private void TableContainer_Closing(object sender, EventArgs e) => mnuServerExplorer.Checked = false;

    private void MnuServerExplorer_CheckedChanged(object sender, EventArgs e)
        => tableContainer.Visible = splitter.Visible = helper.Settings.TableContainerVisible = mnuServerExplorer.Checked;

    private void Splitter_SplitterMoved(object sender, SplitterEventArgs e)
        => helper.Settings.TableContainerWidth = tableContainer.Width;

    #endregion

    #region Queries

    /// <summary>
    /// Runs the active document's SQL, or its selection, on the connection; the result opens in a
    /// window of its own (<see cref="ConnectionManager_QueryExcecuted"/>).
    /// </summary>
    private async void MnuExecute_Click(object sender, EventArgs e)
    {
        var document = documentControl.ActiveDocument as ISqlQueryResult;
        string? sql = pnlDocuments.Controls.OfType<UCSqlDocument>().FirstOrDefault(d => d.Query == document)?.GetQuery();
        if (DatabaseConnect is null || document is null || string.IsNullOrWhiteSpace(sql))
            return;

        mnuExecute.Enabled = tsbExecute.Enabled = false;
        lblState.Text = lng.GetEnumString(ConnectionState.Executing);
        try
        {
            await DatabaseConnect.ExecuteSqlAsync<SqlQueryResult>(sql!, document.FileName);
        }
        catch (DbException)
        {
            // The connection's QueryException has shown the server's message.
        }
        finally
        {
            UpdateStatus();
        }
    }

    private void ConnectionManager_QueryExcecuted(object sender, QueryEventArgs e)
    {
        if (sender == DatabaseConnect && e.NewWindow)
            OnWindowThread(() => ShowResult(e.Result, (DatabaseConnectBase)sender));
    }

    private void ConnectionManager_QueryException(object sender, ExceptionEventArgs e)
    {
        if (sender == DatabaseConnect)
            OnWindowThread(() => MessageBox.Show(this, e.Exception.Message, lng["qryerr", false], MessageBoxButtons.OK, MessageBoxIcon.Error));
    }

    private void ConnectionManager_HistoryUpdated(object sender, EventArgs e)
    {
        if (sender == DatabaseConnect)
            OnWindowThread(UpdateQueries);
    }

    private void ShowResult(ISqlQueryResult result, DatabaseConnectBase connection)
        => new FrmSQLResult(result, connection, lng, helper.Settings, pluginLoader, this).Show();

    /// <summary>
    /// Execute is available with an open connection; the History menu lists the connection's
    /// results, each opening its result window again.
    /// </summary>
    private void UpdateQueries()
    {
        var connection = DatabaseConnect;
        mnuExecute.Enabled = tsbExecute.Enabled = connection?.State == ConnectionState.Open;

        mnuHistory.DropDownItems.Clear();
        foreach (var result in connection?.Results ?? [])
        {
            string sql = string.Join(" ", result.Sql.Split((char[]?)null, StringSplitOptions.RemoveEmptyEntries));
            string text = $"{Path.GetFileName(result.FileName)}: {(sql.Length > 60 ? sql.Substring(0, 60) + "…" : sql)}";
            mnuHistory.DropDownItems.Add(text, result.IconImage, (s, e) => ShowResult(result, connection!));
        }
        mnuHistory.Enabled = mnuHistory.HasDropDownItems;
    }

    #endregion

    /// <summary>
    /// Shows the connection and its state in the status line.
    /// </summary>
    private void UpdateStatus()
    {
        lblConnection.Text = DatabaseConnect?.ToString() ?? string.Empty;
        lblState.Text = lng.GetEnumString(DatabaseConnect?.State ?? ConnectionState.Closed);
        UpdateQueries();
    }

    private void FrmQuickSQL_FormClosed(object sender, FormClosedEventArgs e)
    {
        queryFolder.Dispose();
        helper.ConnectionManager.FinishedConnectingToServer -= ConnectionManager_FinishedConnectingToServer;
        helper.ConnectionManager.DatabaseChanged -= ConnectionManager_DatabaseChanged;
        helper.ConnectionManager.ConnectionStateChanged -= ConnectionManager_ConnectionStateChanged;
        pluginLoader.PluginStarted -= PluginLoader_PluginStarted;
        pluginLoader.PluginStopped -= PluginLoader_PluginStopped;
        helper.ConnectionManager.QueryExcecuted -= ConnectionManager_QueryExcecuted;
        helper.ConnectionManager.QueryException -= ConnectionManager_QueryException;
        helper.ConnectionManager.HistoryUpdated -= ConnectionManager_HistoryUpdated;
    }
}
