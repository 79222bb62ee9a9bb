using BeldeRex.QuickSQL.Shared.Plugins;

namespace BeldeRex.QuickSQL.Engine.Plugins;

/// <summary>Represents an exception that is thrown when a plugin couldn't be load.</summary>
public class PluginLoadException : Exception
{
    /// <summary>
    /// The failed plugin's info is kept with the cause, so the caller can report which plugin
    /// failed.
    /// </summary>
    public PluginLoadException(BeldeRex.Plugins.ZipPluginInfo<QuickSqlPluginBase> pluginInfo, Exception innerException) : base("Could not load plugin", innerException)
    {
        PluginInfo = pluginInfo;
    }

    /// <summary>Gets the info container for the plugin which has failed to load.</summary>
    public BeldeRex.Plugins.ZipPluginInfo<QuickSqlPluginBase> PluginInfo { get; private set; }
}
