using BeldeRex.Controls;
using BeldeRex.MLI;
using BeldeRex.QuickSQL.Engine;
using BeldeRex.QuickSQL.Engine.Plugins;
using BeldeRex.QuickSQL.Engine.Result;
using BeldeRex.QuickSQL.Shared.Connection;

namespace BeldeRex.QuickSQL;

/// <summary>
/// Shows a query result: each of its tables as a <see cref="TablePage"/>, its SQL and its message.
/// </summary>
internal sealed partial class FrmSQLResult : Form
{
    private readonly Languages lng;

    /// <param name="connection">The connection the result came from; null for a result read from a file.</param>
    /// <param name="owner">The window that owns this one; null for a result read from a file.</param>
    internal FrmSQLResult(SqlQueryResult result, DatabaseConnectBase? connection, Languages lng, QuickSQLSettings settings, PluginZipLoader pluginLoader, Form? owner)
    {
        InitializeComponent();
        Icon = Properties.Resources.QuickSQLIcon;
        this.lng = lng;
        Owner = owner;
        ShowResult(result);
        lng.AddNewFileMethod(SetLanguage, true);
    }

    /// <summary>
    /// The result shown.
    /// </summary>
    internal SqlQueryResult Result { get; private set; }

    private void ShowResult(SqlQueryResult result)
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
                DataSource = result.ResultTables[i]
            };
            pnlTables.Controls.Add(grid);
            documentControl.AddDocument(new TablePage(i, result.ResultTables[i], grid) { LanguagesObject = lng });
        }
        if (documentControl.Documents.Count > 0)
            documentControl.ActiveButtonIndex = 0;

        txtSql.Text = result.Sql;
        Text = $"{result.Title} - {ApplicationInformation.ApplicationName}";
    }

    private void SetLanguage()
    {
        lblMessage.Text = Result.GetMessage(lng);
        documentControl.Invalidate();
    }
}
