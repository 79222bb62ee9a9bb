using System.Data;
using BeldeRex.Events;
using BeldeRex.MLI;
using BeldeRex.QuickSQL.Engine;
using BeldeRex.QuickSQL.Engine.Files;
using BeldeRex.QuickSQL.Engine.Plugins;
using BeldeRex.QuickSQL.Engine.Result;
using BeldeRex.QuickSQL.Engine.UI;
using BeldeRex.QuickSQL.Shared;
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
        helper.ConnectionManager.ConnectionException += ConnectionManager_ConnectionException;
        lng.AddNewFileMethod(SetLanguage, true);
        messageFilter = new();

        queryFolder = new(helper.Settings.DocumentsFolder);
        queryFolder.FolderChanged += (s, e) => OnWindowThread(UpdateDocumentsMenu);
        UpdateDocumentsMenu();
        documentControl.AllowClosingLastDocument = helper.Settings.AllowClosingLastDocument;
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
    /// Adds an empty document, named with the first number that neither a file in the documents
    /// folder nor an open document has.
    /// </summary>
    private void NewDocument()
    {
        string name;
        for (int i = 1; ; i++)
        {
            name = lng["qry", false] + i + ".sql";
            if (!queryFolder.DoesFileExist(name) && !Queries.Any(q => Path.GetFileName(q.FileName) == name))
                break;
        }
        AddDocument(new SqlQueryResult(string.Empty, Path.Combine(helper.Settings.DocumentsFolder, name)));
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
    /// A closed document's editor goes with it.
    /// </summary>
    private void RemoveClosedEditors()
    {
        foreach (var editor in pnlDocuments.Controls.OfType<UCSqlDocument>().Where(d => !documentControl.Documents.Contains(d.Query)).ToArray())
            editor.Dispose();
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
        queryFolder.Dispose();
        helper.ConnectionManager.FinishedConnectingToServer -= ConnectionManager_FinishedConnectingToServer;
        helper.ConnectionManager.DatabaseChanged -= ConnectionManager_DatabaseChanged;
        helper.ConnectionManager.ConnectionStateChanged -= ConnectionManager_ConnectionStateChanged;
        helper.ConnectionManager.ConnectionException -= ConnectionManager_ConnectionException;
    }
}
