using BeldeRex.Events;
using BeldeRex.MLI;
using BeldeRex.QuickSQL.Engine.Plugins;
using BeldeRex.QuickSQL.Shared.Connection;

namespace BeldeRex.QuickSQL;

/// <summary>
/// Connects to a server of a chosen type; OK is offered once connected, with
/// <see cref="DatabaseConnect"/> set.
/// </summary>
internal sealed partial class FrmLogin : Form
{
    private readonly QuickSQLHelper helper;
    private readonly PluginZipLoader pluginLoader;
    private readonly Languages lng;

    internal FrmLogin(QuickSQLHelper helper, PluginZipLoader pluginLoader)
    {
        InitializeComponent();
        Icon = Properties.Resources.QuickSQLIcon;
        this.helper = helper;
        this.pluginLoader = pluginLoader;
        lng = helper.LanguagesObject;
        lng.AddLanguagesObject(languageExtender);
        // SQL Server is the first item; the connection plugins follow once loaded.
        InternalTools.ReadConnectionPluginsAsync(pluginLoader, cBServerType);
    }

    /// <summary>
    /// The connection made, or null while there is none.
    /// </summary>
    internal DatabaseConnectBase? DatabaseConnect { get; private set; }

    private void BtnConnect_Click(object sender, EventArgs e)
    {
        if (string.IsNullOrWhiteSpace(txtSource.Text))
        {
            MessageBox.Show(this, lng["shortcut_no_source_required"], Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            txtSource.Focus();
            return;
        }

        // A new connection replaces one made before.
        if (DatabaseConnect is not null)
        {
            helper.ConnectionManager.RemoveConnection(DatabaseConnect);
            DatabaseConnect = null;
        }

        SetConnecting(true);
        var connection = helper.CreateConnection(cBServerType.SelectedItem as DatabaseConnectPlugin, pluginLoader, txtSource.Text, txtUser.Text, txtPassword.Text);
        connection.FinishedConnectingToServer += Connection_FinishedConnectingToServer;
        connection.ConnectionException += Connection_ConnectionException;
        helper.ConnectionManager.StartConnecting(connection, txtDatabase.Text);
    }

    /// <summary>
    /// Raised on the connecting thread.
    /// </summary>
    private void Connection_FinishedConnectingToServer(object sender, EventArgs e) => OnWindowThread(() =>
    {
        DatabaseConnect = (DatabaseConnectBase)sender;
        SetConnecting(false);
        lblStatus.Text = DatabaseConnect.ToString();
        btnOK.Enabled = true;
        AcceptButton = btnOK;
        btnOK.Focus();
    });

    /// <summary>
    /// Raised on the connecting thread; the failed connection is dropped and the window stays open.
    /// </summary>
    private void Connection_ConnectionException(object sender, ExceptionEventArgs e) => OnWindowThread(() =>
    {
        helper.ConnectionManager.RemoveConnection((DatabaseConnectBase)sender);
        SetConnecting(false);
        lblStatus.Text = string.Empty;
        MessageBox.Show(this, e.Exception.Message, lng["conerr"], MessageBoxButtons.OK, MessageBoxIcon.Error);
    });

    private void OnWindowThread(Action action)
    {
        if (!IsDisposed && IsHandleCreated)
            BeginInvoke(action);
    }

    private void SetConnecting(bool isConnecting)
    {
        pnlServer.Enabled = !isConnecting;
        btnConnect.Enabled = !isConnecting;
        btnOK.Enabled = false;
        lblStatus.Text = isConnecting ? lng.GetEnumString(System.Data.ConnectionState.Connecting) : string.Empty;
    }

    /// <summary>
    /// A connection that is not taken with OK is closed.
    /// </summary>
    private void FrmLogin_FormClosed(object sender, FormClosedEventArgs e)
    {
        if (DialogResult != DialogResult.OK && DatabaseConnect is not null)
            helper.ConnectionManager.RemoveConnection(DatabaseConnect);
    }
}
