using System.Reflection;
using BeldeRex.Plugins;
using BeldeRex.QuickSQL.Shared.Plugins;
using BeldeRex.QuickSQL.Shared.Plugins.Interfaces;

namespace BeldeRex.QuickSQL.Engine.Plugins;

/// <summary>Represents a database provider plugin.</summary>
public sealed class DatabaseConnectPlugin
{
    public ZipPluginInfo<QuickSqlPluginBase> ZipPluginInfo { get; }

    /// <summary>Gets the friendly name of the connection supported by the database connection.</summary>
    public string Name { get; }

    /// <summary>Gets the type of connection object.</summary>
    public Type ConnectionType { get; }

    /// <summary>Creates a new <see cref="DatabaseConnectPlugin"/> instance from a plugin info container for database connect plugin.</summary>
    /// <param name="pluginInfo">Plugin container</param>
    /// <exception cref="NotSupportedException"></exception>
    public DatabaseConnectPlugin(ZipPluginInfo<QuickSqlPluginBase> pluginInfo)
    {
        // Plugins that do not implement the database connection interface are rejected before
        // their assembly is inspected.
        if (!pluginInfo.SupportsInterface<IDatabaseConnectPlugin>())
            throw new NotSupportedException();
        ZipPluginInfo = pluginInfo;

        // Gets a type that derives from DatabaseConnectBase (connection type).
        ConnectionType = ZipPluginInfo.PluginAssembly.GetTypes().FirstOrDefault(p => p.IsSubclassOf(typeof(Shared.Connection.DatabaseConnectBase)));
        // Gets name(s) supported by the connection type.
        Shared.ServerProfiles.ServerProfileAttribute nameAttr = ConnectionType?.GetCustomAttribute<Shared.ServerProfiles.ServerProfileAttribute>();

        // Without a connection type carrying a server profile attribute, the plugin has no name
        // and cannot be used.
        if (nameAttr != null)
            Name = nameAttr.Name;
        else
            throw new NotSupportedException();
    }

    public override string ToString() => Name;
}
