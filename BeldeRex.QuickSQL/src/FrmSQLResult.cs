using System.Data;
using System.Data.Common;
using BeldeRex.Controls;
using BeldeRex.MLI;
using BeldeRex.Plugins;
using BeldeRex.QuickSQL.Engine;
using BeldeRex.QuickSQL.Engine.Plugins;
using BeldeRex.QuickSQL.Engine.Result;
using BeldeRex.QuickSQL.Engine.UI;
using BeldeRex.QuickSQL.Shared.Connection;
using BeldeRex.QuickSQL.Shared.Plugins;
using BeldeRex.QuickSQL.Shared.Result;

namespace BeldeRex.QuickSQL;

/// <summary>
/// Shows a query result: each of its tables as a <see cref="TablePage"/>, its SQL and its message.
/// Its SQL runs again on its connection into this same window (<see cref="ISqlResultTarget"/>).
/// </summary>
internal sealed partial class FrmSQLResult : Form, ISqlResultTarget
{
    private readonly Languages lng;
    private readonly QuickSQLSettings settings;
    private readonly PluginZipLoader pluginLoader;
    private readonly DatabaseConnectBase? connection;
    private readonly ISqlTextBox sqlTextBox;

    /// <param name="connection">The connection the result came from; null for a result read from a file.</param>
    /// <param name="owner">The window that owns this one; null for a result read from a file.</param>
    internal FrmSQLResult(ISqlQueryResult result, DatabaseConnectBase? connection, Languages lng, QuickSQLSettings settings, PluginZipLoader pluginLoader, Form? owner)
    {
        InitializeComponent();
        Icon = Properties.Resources.QuickSQLIcon;
        this.lng = lng;
        this.settings = settings;
        this.pluginLoader = pluginLoader;
        this.connection = connection;
        Owner = owner;
        TopMost = settings.ResultDefaultOnTop;

        sqlTextBox = new SqlTextBox(txtSql);
        if (settings.AlwaysAllowQueryEdit)
        {
            txtSql.ReadOnly = false;
            sqlTextBox.SetContextMenu(lng, true);
        }
        else
            sqlTextBox.SetReadOnlyContextMenu(lng);
        // Mono's TextBox shows a menu of its own instead of the ContextMenuStrip, so the strip is
        // shown here and mono's is left empty.
        txtSql.ContextMenu = new ContextMenu();
        txtSql.MouseUp += (s, e) =>
        {
            if (e.Button == MouseButtons.Right)
                txtSql.ContextMenuStrip.Show(txtSql, e.Location);
        };
        tsbRun.Enabled = connection is not null;

        ShowResult(result);
        lng.AddNewFileMethod(SetLanguage, true);
        FormClosed += (s, e) => lng.RemoveNewFileMethod(SetLanguage);
    }

    /// <summary>
    /// The result shown.
    /// </summary>
    public ISqlQueryResult Result { get; private set; }

    private void ShowResult(ISqlQueryResult result)
    {
        Result = result;
        for (int i = 0; i < result.ResultTables.Count; i++)
        {
            DoubleBufferedDataGridView grid = new()
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
            };
            grid.ColumnAdded += Grid_ColumnAdded;
            grid.CellFormatting += Grid_CellFormatting;
            grid.DataSource = result.ResultTables[i];
            pnlTables.Controls.Add(grid);
            documentControl.AddDocument(new TablePage(i, result.ResultTables[i], grid) { LanguagesObject = lng });
        }
        if (documentControl.Documents.Count > 0)
            documentControl.ActiveButtonIndex = 0;

        txtSql.Text = result.Sql;
        Text = $"{result.Title} - {ApplicationInformation.ApplicationName}";
    }

    /// <summary>
    /// Date and time columns show in the DateTimeFormat setting.
    /// </summary>
    private void Grid_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
    {
        if (e.Column.ValueType == typeof(DateTime) || e.Column.ValueType == typeof(DateTimeOffset))
            e.Column.DefaultCellStyle.Format = settings.DateTimeFormat;
    }

    /// <summary>
    /// NULL shows as "NULL" with the ShowNullValueAsNull setting, else the cell is left empty.
    /// </summary>
    private void Grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
    {
        if (e.Value is DBNull)
        {
            e.Value = settings.ShowNullValueAsNull ? "NULL" : string.Empty;
            e.FormattingApplied = true;
        }
    }

    private void SetLanguage()
    {
        lblMessage.Image = Properties.Resources.message;
        lblMessage.Text = Result.GetMessage(lng);
        tsbRun.Text = lng["exec", false];
        tsbSave.Text = lng["svres", false];
        mnuSaveAll.Text = lng["svall", false];
        mnuSaveTable.Text = lng["svtbl", false];
        documentControl.Invalidate();
    }

    #region Run again

    /// <summary>
    /// Runs the SQL, or its selection, again on the connection; the new result replaces this one.
    /// </summary>
    private async void TsbRun_Click(object sender, EventArgs e)
    {
        string sql = sqlTextBox.GetQuery();
        if (connection is null || string.IsNullOrWhiteSpace(sql))
            return;
        if (connection.State != ConnectionState.Open)
        {
            ShowError(lng.GetEnumString(connection.State));
            return;
        }

        tsbRun.Enabled = false;
        try
        {
            await connection.ExecuteSqlAsync<SqlQueryResult>(sql, Result.FileName, this);
        }
        catch (DbException)
        {
            // QueryFailed has shown the error.
        }
        finally
        {
            tsbRun.Enabled = true;
        }
    }

    /// <summary>
    /// Shows the new result in place of the old one.
    /// </summary>
    public void SwitchResult(ISqlQueryResult result)
    {
        foreach (var page in documentControl.Documents.ToArray())
            documentControl.RemoveDocument(page);
        ShowResult(result);
        SetLanguage();
    }

    /// <summary>
    /// Shows the error in the message line and keeps the result.
    /// </summary>
    public void QueryFailed(Exception ex) => ShowError(ex.Message);

    private void ShowError(string message)
    {
        lblMessage.Image = Image.FromStream(new MemoryStream(Properties.Resources.error_icon));
        lblMessage.Text = message;
    }

    #endregion

    #region Save

    private async void MnuSaveAll_Click(object sender, EventArgs e) => await SaveResultAsync(-1);

    private async void MnuSaveTable_Click(object sender, EventArgs e)
        => await SaveResultAsync((documentControl.ActiveDocument as TablePage)?.TableIndex ?? -1);

    /// <summary>
    /// Asks for a file and a format: BeldeRex XML, CSV, SQL or one of the output plugins' filters.
    /// </summary>
    private async Task SaveResultAsync(int tableIndex)
    {
        List<ZipPluginInfo<QuickSqlPluginBase>> plugins = [];
        List<string> filters = [$"BeldeRex XML {lng["fls", false]} (*.xml)|*.xml", $"CSV {lng["fls", false]} (*.csv)|*.csv", $"SQL {lng["fls", false]} (*.sql)|*.sql"];
        try
        {
            // Each file type of a plugin is one filter of the dialog.
            foreach (var output in await pluginLoader.GetPluginOutputFiltersAsync())
            {
                plugins.AddRange(output.Value.Select(_ => output.Key));
                filters.AddRange(output.Value);
            }
        }
        catch (PluginLoadException ex)
        {
            MessageBox.Show(this, ex.Message, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        using SaveFileDialog dialog = new()
        {
            Filter = string.Join("|", filters),
            InitialDirectory = settings.DocumentsFolder,
            FileName = Path.GetFileNameWithoutExtension(Result.FileName),
        };
        if (dialog.ShowDialog(this) != DialogResult.OK)
            return;

        int plugin = dialog.FilterIndex - 4;
        await SaveResultAsync(dialog.FileName, plugin < 0 ? null : plugins[plugin], tableIndex);
    }

    /// <summary>
    /// Saves the table <paramref name="tableIndex"/>, or all tables with -1, in the format of the
    /// file's extension, or through <paramref name="plugin"/> when it is given.
    /// </summary>
    internal async Task SaveResultAsync(string fileName, ZipPluginInfo<QuickSqlPluginBase>? plugin, int tableIndex)
    {
        try
        {
            if (plugin is null)
                await Result.SaveToFileAsync(fileName, tableIndex);
            else
                await pluginLoader.SaveOutputAsync(plugin, PluginZipLoader.GetContract(lng, ApplicationInformation.SettingsFolder,
                    plugin.File.DirectoryName, pluginLoader.PluginExtractFolder(plugin), settings.EnableHistory), Result, fileName, tableIndex);
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
            MessageBox.Show(this, lng["fwer", false] + Environment.NewLine + ex.Message, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    #endregion
}
