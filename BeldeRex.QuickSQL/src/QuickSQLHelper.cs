using BeldeRex.MLI;
using BeldeRex.QuickSQL.Engine;
using BeldeRex.QuickSQL.Engine.Connection;
using BeldeRex.QuickSQL.Engine.Plugins;
using BeldeRex.QuickSQL.Shared.Connection;
using BeldeRex.QuickSQL.Shared.Plugins.Interfaces;

namespace BeldeRex.QuickSQL;

/// <summary>
/// What the program's windows share: the settings, the language and the open connections.
/// </summary>
internal sealed class QuickSQLHelper : ILanguagesObject
{
    /// <summary>
    /// The saved connections are kept in the settings folder.
    /// </summary>
    internal QuickSQLHelper(QuickSQLSettings settings)
    {
        Settings = settings;
        ConnectionManager = new(Path.Combine(ApplicationInformation.SettingsFolder, "connections.xml"));
    }

    internal QuickSQLSettings Settings { get; }

    internal ConnectionManager ConnectionManager { get; }

    public Languages LanguagesObject { get; set; }

    public bool IsDisposed { get; private set; }

    /// <summary>
    /// Creates a connection for a server type, not yet connected, and adds it to
    /// <see cref="ConnectionManager"/>: SQL Server when <paramref name="plugin"/> is null,
    /// otherwise the connection of the plugin.
    /// </summary>
    internal DatabaseConnectBase CreateConnection(DatabaseConnectPlugin? plugin, PluginZipLoader pluginLoader, string source, string user, string password)
    {
        DatabaseConnectBase connection;
        if (plugin is null)
        {
            connection = new DCSqlServer(() => Settings.ShowSystemDatabases, source, user, password)
            {
                AlwaysUseWindowsAuthentication = Settings.AlwaysUseWindowsAuthentication
            };
        }
        else
        {
            var info = plugin.ZipPluginInfo;
            var contract = PluginZipLoader.GetContract(LanguagesObject, ApplicationInformation.SettingsFolder,
                info.File.DirectoryName, pluginLoader.PluginExtractFolder(info), Settings.EnableHistory);
            connection = ((IDatabaseConnectPlugin)info.Plugin).ConnectToServer(contract, source, user, password);
        }

        connection.EnableHistory = Settings.EnableHistory;
        ConnectionManager.AddConnection(connection);
        return connection;
    }

    /// <summary>
    /// Makes <paramref name="connection"/> the connection of the main window.
    /// </summary>
    internal void SetCurrentConnectBase(FrmQuickSQL form, DatabaseConnectBase connection)
    {
        ConnectionManager.AddConnection(connection);
        form.DatabaseConnect = connection;
    }

    public void Dispose()
    {
        ConnectionManager.Dispose();
        IsDisposed = true;
    }
}
