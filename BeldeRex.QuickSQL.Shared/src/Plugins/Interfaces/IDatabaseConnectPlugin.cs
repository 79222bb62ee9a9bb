using BeldeRex.QuickSQL.Shared.Connection;
using System;
using System.Windows.Forms;

namespace BeldeRex.QuickSQL.Shared.Plugins.Interfaces;

/// <summary>
/// Represents a plugin to attach to a custom data source in QuickSQL and provide methods to implement 
/// the <see cref="DatabaseConnectBase"/> abstract class.
/// </summary>
public interface IDatabaseConnectPlugin : IDisposable
{
    /// <summary>
    /// Represents a method that connects to a server and returns the connection handler.
    /// </summary>
    /// <param name="contract">
    /// Represents a contract containing all the settings passed from the application (user config for instance).
    /// </param>
    /// <param name="host">Represents the Target host of the request.</param>
    /// <param name="username">Represents the Username to be provided.</param>
    /// <param name="password">Represents the password to be used.</param>
    DatabaseConnectBase ConnectToServer(IPluginContract contract, string host, string username, string password);
}
