using BeldeRex.MLI;
using BeldeRex.Plugins;
using BeldeRex.QuickSQL.Shared.Plugins;

namespace BeldeRex.QuickSQL.Engine.Plugins;

/// <summary>Represents a plugin injector object that subclasses implement.</summary>
[Serializable]
public sealed class PluginContract : BeldeRex.Plugins.PluginContract, IPluginContract
{
    public PluginContract()
    {
        // settingsFolder is declared as DirectoryInfo, so SetSettingsFolder wraps its string path
        // in one, while pluginFolder and extractFolder stay plain strings.
        Dictionary<string, Type> keyTypes =
            new()
            {
        { "language", typeof(string) },
        { "culture", typeof(string) },
        { "settingsFolder", typeof(DirectoryInfo) },
        { "pluginFolder", typeof(string) },
        { "enableHistory", typeof(bool) },
        { "extractFolder", typeof(string) }
            };

        CreateContractDict(keyTypes);
    }

    /// <summary>Sets the language/culture.</summary>
    /// <param name="language">languages container object.</param>
    public void SetLanguage(Languages language)
    {
        SetValue("language", language.Current);
        // Only the first culture name is stored, and First() throws InvalidOperationException when
        // CultureNames is empty.
        SetValue("culture", language.CultureNames.First());
    }

    /// <summary>Sets the path of the application's settings folder.</summary>
    public void SetSettingsFolder(string path) => SetValue("settingsFolder", new DirectoryInfo(path));

    /// <inheritdoc/>
    public string PluginFolder { get => GetValue<string>("pluginFolder"); set => SetValue("pluginFolder", value); }

    /// <inheritdoc/>
    public bool EnableHistory { get => GetValue<bool>("enableHistory"); set => SetValue("enableHistory", value); }

    /// <inheritdoc/>
    public string ExtractFolder { get => GetValue<string>("extractFolder"); set => SetValue("extractFolder", value); }

    /// <summary>
    /// Interface callers reach the matching inherited GetValue overloads.
    /// </summary>
    object IPluginContract.GetValue(string key, object defaultValue) => GetValue(key, defaultValue);

    object IPluginContract.GetValue(Type type, string key, object defaultValue) => GetValue(type, key, defaultValue);

    T IPluginContract.GetValue<T>(string key, T defaultValue) => GetValue(key, defaultValue);
}
