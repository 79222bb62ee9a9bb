using System.Data;
using BeldeRex.Events;
using BeldeRex.Linq;
using BeldeRex.MLI;
using BeldeRex.Plugins;
using BeldeRex.QuickSQL.Engine;
using BeldeRex.QuickSQL.Engine.Plugins;
using BeldeRex.QuickSQL.Engine.Result;
using BeldeRex.QuickSQL.Engine.ServerProfiles;
using BeldeRex.QuickSQL.Engine.UI;
using BeldeRex.QuickSQL.Shared.Connection;
using BeldeRex.Tools;
using BeldeRex.QuickSQL.Shared.Plugins;
using BeldeRex.QuickSQL.Shared.Plugins.Interfaces;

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
        helper.ConnectionManager.ConnectionException += ConnectionManager_ConnectionException;
        lng.AddNewFileMethod(SetLanguage, true);
        messageFilter = new();
        ApplySettings();
        FillLanguageMenu();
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
        UpdateStatus();
        mnuCreateShortcut.Text = lng["crshct", false];
        mnuLanguage.Text = lng["lng", false];
        mnuSettings.Text = lng["set", false] + "…";
        mnuAbout.Text = lng["abt", false] + " " + ApplicationInformation.ApplicationName;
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
    /// Adds an empty document.
    /// </summary>
    private void NewDocument()
        => AddDocument(new SqlQueryResult(string.Empty, Path.Combine(helper.Settings.DocumentsFolder, lng["qry", false] + "1.sql")));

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
        pnlDocuments.Controls.Add(new UCSqlDocument(result));
        documentControl.AddDocument(result, true);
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
        lblConnection.Text = connection.ToString();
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
    private void ConnectionManager_ConnectionException(object sender, ExceptionEventArgs e)
    {
        if (sender != DatabaseConnect)
            return;
        OnWindowThread(() =>
        {
            helper.ConnectionManager.RemoveConnection((DatabaseConnectBase)sender);
            SetDisconnected();
            MessageBox.Show(this, e.Exception.Message, lng["conerr"], MessageBoxButtons.OK, MessageBoxIcon.Error);
        });
    }

    private void SetDisconnected()
    {
        DatabaseConnect = null;
        UpdateStatus();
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

    /// <summary>
    /// Shows the connection and its state in the status line.
    /// </summary>
    private void UpdateStatus()
    {
        lblConnection.Text = DatabaseConnect?.ToString() ?? string.Empty;
        lblState.Text = lng.GetEnumString(DatabaseConnect?.State ?? ConnectionState.Closed);
    }

    private void FrmQuickSQL_FormClosed(object sender, FormClosedEventArgs e)
    {
        helper.ConnectionManager.FinishedConnectingToServer -= ConnectionManager_FinishedConnectingToServer;
        helper.ConnectionManager.DatabaseChanged -= ConnectionManager_DatabaseChanged;
        helper.ConnectionManager.ConnectionStateChanged -= ConnectionManager_ConnectionStateChanged;
        helper.ConnectionManager.ConnectionException -= ConnectionManager_ConnectionException;
        pluginLoader.PluginStarted -= PluginLoader_PluginStarted;
        pluginLoader.PluginStopped -= PluginLoader_PluginStopped;
    }
}
