/*
 * Loads the built SQLServerBackup.zip through the program's own plugin loader from a fresh Plugins
 * folder. It checks that the zip's entry class is created without load errors. It also checks that
 * starting the plugin on a connection that is not a DCSqlServer is refused.
 */
using System.Data;
using System.IO;
using BeldeRex.Plugins;
using BeldeRex.QuickSQL.Engine.Plugins;
using BeldeRex.QuickSQL.Shared.Plugins;
using BeldeRex.QuickSQL.Shared.Plugins.Interfaces;
using BeldeRex.QuickSQL.SQLServerBackup;
using Xunit;

namespace BeldeRex.QuickSQL.Tests.Backup;

public class PluginZipTests
{
    /// <summary>The program's loader on a Plugins folder holding the built SQLServerBackup.zip.</summary>
    static async Task<(PluginZipLoader Loader, ZipPluginInfo<QuickSqlPluginBase> Info)> FindPluginAsync()
    {
        var root = BackupTestSupport.NewTempFolder();
        var plugins = Directory.CreateDirectory(Path.Combine(root, "Plugins")).FullName;
        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins", "SQLServerBackup.zip"), Path.Combine(plugins, "SQLServerBackup.zip"));
        var loader = new PluginZipLoader(new DirectoryInfo(Path.Combine(root, "Extract")), plugins);
        // Exactly one of the database tool plugins found must have a menu item; Single throws
        // otherwise.
        return (loader, (await loader.GetPluginsAsync<IDatabaseToolPlugin>()).Single(p => p.HasMenuItem));
    }

    [Fact]
    public async Task PluginZipLoadsAndCreatesItsEntryClass()
    {
        var (loader, info) = await FindPluginAsync();

        var plugin = await loader.GetOrLoadPluginAsync(info);

        Assert.Empty(loader.LoadExceptions);
        Assert.Equal(typeof(SQLServerBackupPlugin).FullName, plugin.GetType().FullName);
    }

    [Fact]
    public async Task StartOnAConnectionOtherThanSqlServerIsRefused()
    {
        var (loader, info) = await FindPluginAsync();

        await Assert.ThrowsAsync<UnsupportedConnectionException>(
            () => loader.StartDatabaseToolAsync(info, new Engine.Plugins.PluginContract(), new AnsweringConnection(_ => new DataTable())));
    }
}
