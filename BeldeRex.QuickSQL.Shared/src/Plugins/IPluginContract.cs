using System;

namespace BeldeRex.QuickSQL.Shared.Plugins;

/// <summary>
/// Represents the provided settings that are passed to <see cref="QuickSqlPluginBase" />.
/// </summary>
public interface IPluginContract
{
    #region Settings getters
    /// <summary>
    /// Gets the value as an object indicating by <paramref name="key" />.<br />
    /// If the value cannot be retrieved according to <paramref name="key" />, it returns <paramref name="defaultValue" />.
    /// </summary>
    /// <param name="key">Represents the key the value was indicated.</param>
    /// <param name="defaultValue">The value to return if the value indicated by <paramref name="key" /> does not exists.</param>
    /// <returns></returns>
    T GetValue<T>(string key, T defaultValue = default);

    /// <summary>
    /// Gets the value as an object indicating by <paramref name="key" />.<br />
    /// If the value cannot be retrieved according to <paramref name="key" />, it returns <paramref name="defaultValue" />.
    /// </summary>
    /// <param name="key">Represents the key the value was indicated.</param>
    /// <param name="type">Represents the type to convert the key to.</param>
    /// <param name="defaultValue">The value to return if the value indicated by <paramref name="key" /> does not exists.</param>
    /// <returns></returns>
    object GetValue(Type type, string key, object defaultValue = null);

    /// <summary>
    /// Gets the value as an object indicating by <paramref name="key" />.<br />
    /// If the value cannot be retrieved according to <paramref name="key" />, it returns <paramref name="defaultValue" />.
    /// </summary>
    /// <param name="key">Represents the key the value was indicated.</param>
    /// <param name="defaultValue">The value to return if the value indicated by <paramref name="key" /> does not exists.</param>
    /// <returns></returns>
    object GetValue(string key, object defaultValue = null);
    #endregion

    /// <summary>
    /// Folder the plugin was loaded from, as set by the host.
    /// </summary>
    string PluginFolder { get; set; }
    /// <summary>
    /// Mirrors the connection's history flag; on a connection, changing it clears the stored
    /// results.
    /// </summary>
    bool EnableHistory { get; set; }
    /// <summary>
    /// Folder a plugin may extract files into, as set by the host.
    /// </summary>
    string ExtractFolder { get; set; }
}
