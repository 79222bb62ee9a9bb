using System.Data;
using System.Data.Common;
using BeldeRex.Events;
using BeldeRex.MLI;
using BeldeRex.QuickSQL.Engine;
using BeldeRex.QuickSQL.Engine.Plugins;
using BeldeRex.QuickSQL.Engine.Result;
using BeldeRex.QuickSQL.Engine.UI;
using BeldeRex.QuickSQL.Shared.Connection;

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
        InitializeServerExplorer();
        lng.AddNewFileMethod(SetLanguage, true);
        messageFilter = new();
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
        UpdateStatus();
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
        FillServerExplorer();
    }

    private void OnWindowThread(Action action)
    {
        if (!IsDisposed && IsHandleCreated)
            BeginInvoke(action);
    }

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
            DatabaseConnect.ConnectToDatabase(database);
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
            AddDocument(new SqlQueryResult(sql, Path.Combine(helper.Settings.DocumentsFolder, Extentions.GetSafeFilename(tableNode.Text) + ".sql")));
        else
            editor.SetQuery(sql);
    }

    /// <summary>
    /// Runs a statement of a table (DESCRIBE) and shows its result in a result window.
    /// </summary>
    private async void ExecuteTableQuery(TreeNode tableNode, string sql, string fileName)
    {
        UseDatabaseOf(tableNode);
        var connection = DatabaseConnect!;
        try
        {
            var result = await connection.ExecuteSqlAsync<SqlQueryResult>(sql, fileName);
            new FrmSQLResult(result, connection, lng, helper.Settings, pluginLoader, this).Show();
        }
        catch (DbException ex)
        {
            MessageBox.Show(this, ex.Message, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void CBDatabases_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (cBDatabases.SelectedItem is string database && DatabaseConnect is not null && database != DatabaseConnect.Database)
            DatabaseConnect.ConnectToDatabase(database);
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
    }
}
