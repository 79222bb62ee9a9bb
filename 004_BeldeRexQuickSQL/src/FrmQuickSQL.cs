using System.Data;
using System.Data.Common;
using BeldeRex.Events;
using BeldeRex.MLI;
using BeldeRex.QuickSQL.Engine;
using BeldeRex.QuickSQL.Engine.Plugins;
using BeldeRex.QuickSQL.Engine.Result;
using BeldeRex.QuickSQL.Engine.UI;
using BeldeRex.QuickSQL.Shared;
using BeldeRex.QuickSQL.Shared.Connection;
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
        helper.ConnectionManager.QueryExcecuted += ConnectionManager_QueryExcecuted;
        helper.ConnectionManager.QueryException += ConnectionManager_QueryException;
        helper.ConnectionManager.HistoryUpdated += ConnectionManager_HistoryUpdated;
        lng.AddNewFileMethod(SetLanguage, true);
        messageFilter = new();
        messageFilter.Append(ApplicationMessageOptions.Run, mnuExecute);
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
        mnuQuery.Text = lng["qrym", false];
        mnuExecute.Text = tsbExecute.Text = lng["exec", false];
        mnuHistory.Text = lng["hist", false];
        UpdateStatus();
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
        helper.ConnectionManager.FinishedConnectingToServer -= ConnectionManager_FinishedConnectingToServer;
        helper.ConnectionManager.DatabaseChanged -= ConnectionManager_DatabaseChanged;
        helper.ConnectionManager.ConnectionStateChanged -= ConnectionManager_ConnectionStateChanged;
        helper.ConnectionManager.ConnectionException -= ConnectionManager_ConnectionException;
        helper.ConnectionManager.QueryExcecuted -= ConnectionManager_QueryExcecuted;
        helper.ConnectionManager.QueryException -= ConnectionManager_QueryException;
        helper.ConnectionManager.HistoryUpdated -= ConnectionManager_HistoryUpdated;
    }
}
