using BeldeRex.QuickSQL.Shared.Connection;
using BeldeRex.QuickSQL.Shared.ServerProfiles;
using System;
using System.Linq;
using static BeldeRex.Linq.StaticTools;
namespace BeldeRex.QuickSQL.Engine.ServerProfiles;
/// <summary>
/// Utilities for help detecting items on a server profile
/// </summary>
public static class ServerProfile
{
    /// <summary>
    /// returns the <see href="ServerProfileAttribute">ServerProfileAttribute</see> from the class
    /// <see href="DatabaseConnect">DatabaseConnect</see>
    /// </summary>
    /// <param name="connection">The connective class to extract the attribute from.</param>
    public static ServerProfileAttribute? GetServerProfileAttribute(DatabaseConnectBase connection)
    {
        // A null connection gives null rather than throwing.
        if (connection == null) { return null; }
        return GetServerProfileAttribute(connection.GetType());
    }

    /// <summary>
    /// returns the <see href="ServerProfileAttribute">ServerProfileAttribute</see> from the class
    /// <see cref="DatabaseConnect">DatabaseConnect</see>
    /// </summary>
    /// <param name="serverType">Object type to extract the attribute from.</param>
    public static ServerProfileAttribute? GetServerProfileAttribute(Type serverType)
    {
        // Only the first matching attribute is returned, or null when the type has none; a null
        // type throws.
        return serverType.GetCustomAttributes<ServerProfileAttribute>().FirstOrDefault();
    }
    /// <summary>
    /// returns the <see href="ServerProfileAttribute">ServerProfileAttribute</see> from the class
    /// <see href="DatabaseConnect">DatabaseConnect</see>
    /// </summary>
    public static ServerProfileAttribute? GetServerProfileAttribute<TServer>() where TServer : DatabaseConnectBase
    {
        // The constraint allows only connection types, so the lookup is checked at compile time.
        return GetServerProfileAttribute(typeof(TServer));
    }
}
