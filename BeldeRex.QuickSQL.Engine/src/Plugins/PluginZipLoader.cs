using BeldeRex.Plugins;
using BeldeRex.QuickSQL.Shared.Connection;
using BeldeRex.QuickSQL.Shared.Plugins;
using BeldeRex.QuickSQL.Shared.Plugins.Interfaces;
using BeldeRex.QuickSQL.Shared.Result;
using BeldeRex.QuickSQL.Shared.ServerProfiles;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace BeldeRex.QuickSQL.Engine.Plugins
{
    public sealed class UnsupportedConnectionException : Exception
    {
        public UnsupportedConnectionException(ZipPluginInfo<QuickSqlPluginBase> pluginInfo, DatabaseToolPluginAttribute attribute) 
            : base("Unsupported database connection type supplied")
        {
            Attribute = attribute;
            PluginInfo = pluginInfo;
        }

        public DatabaseToolPluginAttribute Attribute {  get; }

        public ZipPluginInfo<QuickSqlPluginBase> PluginInfo {  get; }
    }

    /// <summary>
    /// This class is responsible for loading plugins from a zip file.
    /// It extends the <see cref="PluginZipLoader{TPluginBase}"/> class from the BeldeRex Framework.
    /// </summary>
    /// <remarks>
    /// The <see cref="PluginZipLoader"/> class provides methods for loading plugins from a zip file, starting plugins of database tool type, and saving output from plugins.
    /// It also provides methods for retrieving available connection plugins, loading plugins by name, and retrieving plugins that support a specific interface.
    /// </remarks>
    public class PluginZipLoader : PluginZipLoader<QuickSqlPluginBase>
    {
        private string[] pluginFolders;
        private ConcurrentBag<ZipPluginInfo<QuickSqlPluginBase>> pluginInfoBag;
        private ConcurrentBag<DatabaseConnectPlugin> connectPluginBag;

        /// <summary> QuickSQL Plugin Loader constructor </summary>
        public PluginZipLoader(DirectoryInfo extractDirectory, params string[] pluginFolders) : base(extractDirectory)
        {
            this.pluginFolders = pluginFolders;
        }

        /// <summary>
        /// Event handler for when a plugin has started.
        /// </summary>
        public event EventHandler PluginStarted;

        /// <summary>
        /// Event handler for when a plugin has stopped.
        /// </summary>
        public event EventHandler PluginStopped;

        /// <summary>
        /// Retrieves an asynchronous collection of database connect plugins.
        /// </summary>
        /// <returns>An asynchronous collection of database connect plugins.</returns>
        public async Task<IEnumerable<DatabaseConnectPlugin>> GetConnectPluginAsync()
        {
            if (connectPluginBag != null && !connectPluginBag.IsEmpty)
            {
                return connectPluginBag;
            }

            connectPluginBag = new ConcurrentBag<DatabaseConnectPlugin>();
            foreach (var p in await GetPluginsAsync<IDatabaseConnectPlugin>())
            {
                if (!p.IsLoaded)
                {
                    await LoadPluginAsync(p);
                    if (!p.IsLoaded)
                    {
                        continue;
                    }
                }

                var profileType = p.PluginAssembly.GetTypes().FirstOrDefault(type => type.IsSubclassOf(typeof(DatabaseConnectBase)));
                var profile = profileType?.GetCustomAttribute<ServerProfileAttribute>();
                if (profile != null)
                {
                    try
                    {
                        connectPluginBag.Add(new DatabaseConnectPlugin(p));
                    }
                    catch (NotSupportedException)
                    { 
                    }
                }
            }
            return connectPluginBag;
        }

        /// <summary>
        /// Retrieves a database connect plugin with the specified name.
        /// </summary>
        /// <param name="profileName">The name of the profile.</param>
        /// <returns>The database connect plugin matching the specified name, or null if not found.</returns>
        public async Task<DatabaseConnectPlugin> GetConnectPluginAsync(string profileName) => (await GetConnectPluginAsync()).SingleOrDefault(p => p.Name == profileName);

        /// <summary> Get the <see cref="ZipPluginInfo{QuickSqlPluginBase}"/> </summary>
        /// <param name="connection"> The current connection </param>
        /// <returns> The <see cref="ZipPluginInfo{QuickSqlPluginBase}"/> if found otherwise null </returns>
        public ZipPluginInfo<QuickSqlPluginBase> GetConnectionPluginBase(IDatabaseConnectBase connection)
            => connectPluginBag?.FirstOrDefault(p => p.ConnectionType == connection.GetType())?.ZipPluginInfo;

        /// <summary>
        /// Asynchronously retrieves the plugins.
        /// </summary>
        /// <returns>
        /// A task representing the asynchronous operation. The task result contains an enumerable collection of <see cref="ZipPluginInfo{QuickSqlPluginBase}"/> objects.
        /// </returns>
        public async Task<IEnumerable<ZipPluginInfo<QuickSqlPluginBase>>> GetPluginsAsync()
        {
            if (pluginInfoBag != null && pluginInfoBag.IsEmpty)
            {
                pluginInfoBag = null;
            }

            if (pluginInfoBag == null)
            {
                pluginInfoBag = new ConcurrentBag<ZipPluginInfo<QuickSqlPluginBase>>();
                foreach (var info in await GetPluginDetailsAsync(pluginFolders))
                {
                    pluginInfoBag.Add(info);
                }
            }
            return pluginInfoBag;
        }

        /// <summary> Retrieves all plugins </summary>
        /// <returns> An enumerable collection of <see cref="ZipPluginInfo{QuickSqlPluginBase}"/> </returns>
        public IEnumerable<ZipPluginInfo<QuickSqlPluginBase>> GetPlugins() => pluginInfoBag ?? (pluginInfoBag = new ConcurrentBag<ZipPluginInfo<QuickSqlPluginBase>>());

        /// <summary>
        /// Retrieves a collection of plugins that match a specified filter.
        /// </summary>
        /// <param name="where">The filter to apply to the plugins.</param>
        /// <returns>The collection of plugins that match the filter.</returns>
        public IEnumerable<ZipPluginInfo<QuickSqlPluginBase>> GetPlugins(Func<ZipPluginInfo<QuickSqlPluginBase>, bool> where)
            => GetPlugins().Where(where);

        /// <summary>
        /// Gets the plugins that implement the specified interface.
        /// </summary>
        /// <typeparam name="TInterface">The interface type.</typeparam>
        /// <returns>The plugins that implement the specified interface.</returns>
        public IEnumerable<ZipPluginInfo<QuickSqlPluginBase>> GetPlugins<TInterface>() => GetPlugins(info => info.SupportsInterface<TInterface>());

        /// <summary>
        /// Retrieves a collection of plugins that match the specified filter.
        /// </summary>
        /// <param name="where">The filter to apply to the plugins.</param>
        /// <returns>A collection of plugins that match the filter.</returns>
        public async Task<IEnumerable<ZipPluginInfo<QuickSqlPluginBase>>> GetPluginsAsync(Func<ZipPluginInfo<QuickSqlPluginBase>, bool> where)
            => (await GetPluginsAsync()).Where(where);

        /// <summary>
        /// Asynchronously retrieves plugins of the specified interface type.
        /// </summary>
        /// <typeparam name="TInterface">The interface type of the plugins to retrieve.</typeparam>
        /// <returns>An asynchronous task representing the operation. The task result contains an enumerable collection of plugins that match the specified interface type.</returns>
        public async Task<IEnumerable<ZipPluginInfo<QuickSqlPluginBase>>> GetPluginsAsync<TInterface>()
            => await GetPluginsAsync(info => info.SupportsInterface<TInterface>());

        /// <summary>
        /// Retrieves or loads the plugin of the specified type asynchronously.
        /// </summary>
        /// <param name="zipPluginInfo">The information about the plugin.</param>
        /// <returns>The loaded plugin.</returns>
        public async Task<QuickSqlPluginBase> GetOrLoadPluginAsync(ZipPluginInfo<QuickSqlPluginBase> zipPluginInfo)
        {
            if (!zipPluginInfo.IsLoaded)
            {
                await LoadPluginAsync(zipPluginInfo);
                if (zipPluginInfo.IsLoaded)
                {
                    return zipPluginInfo.Plugin;
                }

                return null;
            }
            return zipPluginInfo.Plugin;
        }

        /// <summary>
        /// Creates a new instance of the PluginContract class with the specified parameters.
        /// </summary>
        /// <param name="language">The language for the plugin contract.</param>
        /// <param name="settingsFolder">The folder path for the plugin settings.</param>
        /// <param name="pluginFolder">The folder path for the plugins.</param>
        /// <param name="extractFolder">The folder path for the extracted files.</param>
        /// <param name="enableHistory">Specifies whether to enable history for the plugin contract.</param>
        /// <returns>
        /// A new instance of the PluginContract class.
        /// </returns>
        public static PluginContract GetContract(MLI.Languages language, string settingsFolder, string pluginFolder, string extractFolder, bool enableHistory)
        {
            var contract = new PluginContract
            {
                PluginFolder = pluginFolder,
                EnableHistory = enableHistory,
                ExtractFolder = extractFolder,
            };
            contract.SetLanguage(language);
            contract.SetSettingsFolder(settingsFolder);
            return contract;
        }

        /// <summary>
        /// Stops the plugin if it supports the DatabaseTool interface and is currently active.
        /// </summary>
        /// <param name="zipPluginInfo">The plugin information.</param>
        public static void Stop(ZipPluginInfo<QuickSqlPluginBase> zipPluginInfo)
        {
            if (zipPluginInfo.SupportsInterface<IDatabaseToolPlugin>())
            {
                if (zipPluginInfo.IsLoaded
                    && zipPluginInfo.Plugin.IsActive)
                {
                    zipPluginInfo.Plugin.Stop();
                }
            }
        }

        /// <summary>
        /// Starts the DatabaseTool asynchronously.
        /// </summary>
        /// <param name="zipPluginInfo">The plugin information.</param>
        /// <param name="contract">The plugin contract.</param>
        /// <param name="databaseConnectBase">The database connection.</param>
        /// <exception cref="ArgumentNullException">Thrown when the database connection is null.</exception>
        /// <exception cref="NotSupportedException">Thrown when the DatabaseToolPluginAttribute is missing.</exception>
        /// <exception cref="UnsupportedConnectionException">Thrown when the plugin does not support the database connection type.</exception>
        public async Task StartDatabaseToolAsync(ZipPluginInfo<QuickSqlPluginBase> zipPluginInfo, PluginContract contract, DatabaseConnectBase databaseConnectBase)
        {
            if (databaseConnectBase == null)
            {
                throw new ArgumentNullException(nameof(databaseConnectBase));
            }

            if (zipPluginInfo.SupportsInterface<IDatabaseToolPlugin>())
            {
                await LoadPluginAsync(zipPluginInfo);
                if (!zipPluginInfo.IsLoaded)
                {
                    throw new PluginLoadException(zipPluginInfo, LoadExceptions[zipPluginInfo.File.FullName]);
                }

                var plugin = zipPluginInfo.Plugin;
                if (plugin.IsActive)
                {
                    return;
                }

                var pluginAttr = zipPluginInfo.PluginAssembly.GetCustomAttribute<DatabaseToolPluginAttribute>();
                if (pluginAttr is null)
                {
                    throw new NotSupportedException("This plugin doesn't have the DatabaseToolsPluginAttribute");
                }

                var type = databaseConnectBase.GetType();
                var typeName = type.Name;
                if (pluginAttr.ToolServerRequirement.HasFlag(ToolServerRequirement.SQLServer) && typeName == "DCSqlServer" || pluginAttr.IsValidExternal(type.Assembly)
                    || pluginAttr.ToolServerRequirement == ToolServerRequirement.None)
                {
                    PluginAddEventHandlers(plugin);
                    ((IDatabaseToolPlugin)plugin).Connection = databaseConnectBase;
                    plugin.Start(contract);
                }
                else
                {
                    throw new UnsupportedConnectionException(zipPluginInfo, pluginAttr);
                }
            }
        }

        /// <summary>
        /// Saves the output of a database query as a file asynchronously.
        /// </summary>
        /// <param name="zipPluginInfo">The information about the plugin.</param>
        /// <param name="contract">The plugin contract.</param>
        /// <param name="result">The SQL query result.</param>
        /// <param name="fileName">The name of the output file.</param>
        /// <param name="resultTableIndex">The index of the result table.</param>
        /// <returns>The saved output file.</returns>
        public async Task<FileInfo> SaveOutputAsync(ZipPluginInfo<QuickSqlPluginBase> zipPluginInfo, PluginContract contract, ISqlQueryResult result, string fileName, int resultTableIndex)
        {
            if (zipPluginInfo.SupportsInterface<IOutputPlugin>())
            {
                await LoadPluginAsync(zipPluginInfo);
                if (!zipPluginInfo.IsLoaded)
                {
                    throw new PluginLoadException(zipPluginInfo, LoadExceptions[zipPluginInfo.File.FullName]);
                }

                return await ((IOutputPlugin)zipPluginInfo.Plugin).SaveOutputAsync(contract, result, fileName, resultTableIndex);
            }
            return null;
        }

        /// <summary>
        /// Asynchronously retrieves the plugin output filters.
        /// </summary>
        /// <returns>
        /// A dictionary where the key is the <see cref="ZipPluginInfo{QuickSqlPluginBase}"/> object representing the plugin,
        /// and the value is an array of file type filters supported by the plugin.
        /// </returns>
        public async Task<IReadOnlyDictionary<ZipPluginInfo<QuickSqlPluginBase>, string[]>> GetPluginOutputFiltersAsync()
        {
            var pluginInfos = await GetPluginsAsync<IOutputPlugin>();
            var filters = new Dictionary<ZipPluginInfo<QuickSqlPluginBase>, string[]>();

            foreach (var pluginInfo in pluginInfos)
            {
                try
                {
                    await GetOrLoadPluginAsync(pluginInfo);

                    var fileAttribute = pluginInfo.PluginAssembly.GetCustomAttribute<FileTypePluginAttribute>();
                    if (fileAttribute != null && fileAttribute.FileTypes.Any())
                    {
                        filters.Add(pluginInfo, fileAttribute.FileTypes);
                    }
                }
                catch (Exception ex)
                {
                    throw new PluginLoadException(pluginInfo, ex);
                }
            }
            return filters;
        }

        /// <summary>
        /// Asynchronously retrieves the output plugin information for the specified file type.
        /// </summary>
        /// <param name="fileType">The file type.</param>
        /// <returns>
        /// The plugin information for the output plugin that supports the specified file type,
        /// or null if no matching output plugin is found.
        /// </returns>
        public async Task<ZipPluginInfo<QuickSqlPluginBase>> GetOutputPluginInfoByFileTypeAsync(string fileType)
        {
            foreach (var plugin in await GetPluginsAsync<IOutputPlugin>())
            {
                if (plugin.IsLoaded)
                {
                    var fileAttribute = plugin.PluginAssembly.GetCustomAttribute<FileTypePluginAttribute>();
                    if (fileAttribute != null &&
                        fileAttribute.FileTypes.Any(ft => ft.Contains(fileType, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        return plugin;
                    }
                }
            }
            return null;
        }

        private void PluginAddEventHandlers(PluginBase plugin)
        {
            if (plugin != null)
            {
                plugin.PluginStarted += plugin_PluginStarted;
                plugin.PluginStopped += plugin_PluginStopped;
            }
        }

        private void PluginRemoveEventHandlers(PluginBase plugin)
        {
            if (plugin != null)
            {
                plugin.PluginStarted -= plugin_PluginStarted;
                plugin.PluginStopped -= plugin_PluginStopped;
            }
        }

        /// <summary>
        /// Event handler for when a plugin has started.
        /// </summary>
        private void plugin_PluginStarted(object sender, EventArgs e) => PluginStarted?.Invoke(sender, e);

        /// <summary>
        /// Event handler for when a plugin has stopped.
        /// </summary>
        private void plugin_PluginStopped(object sender, EventArgs e)
        {
            PluginRemoveEventHandlers(sender as PluginBase);
            PluginStopped?.Invoke(sender, e);
        }
    }
}
