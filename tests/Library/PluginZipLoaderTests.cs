/*
 * Compiles a small connect plugin at run time with CodeDom and packs it into three zips: one to
 * unpack that declares the connect interface, one that loads without unpacking, and one with no
 * plugininfo.xml. The test then checks what PluginZipLoader finds in each. A PluginContract
 * subclass checks that undeclared names are refused.
 */
using System.CodeDom.Compiler;
using System.IO.Compression;
using System.Text;
using BeldeRex.Plugins;
using BeldeRex.QuickSQL.Engine.Plugins;
using BeldeRex.QuickSQL.Shared.Connection;
using Microsoft.CSharp;
using Xunit;

namespace BeldeRex.QuickSQL.Tests.Library;

public sealed class PluginZipLoaderTests : IDisposable
{
    private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

    public void Dispose() => Directory.Delete(dir, true);

    /// <summary>
    /// The Plugin attribute names the entry class by full name. The ServerProfile name TestDb is
    /// what the loader reports as the connect plugin's Name.
    /// </summary>
    private const string PluginSource = """
        using System.Collections.Generic;
        using BeldeRex.Plugins;
        using BeldeRex.QuickSQL.Shared.Connection;
        using BeldeRex.QuickSQL.Shared.Plugins;
        using BeldeRex.QuickSQL.Shared.Plugins.Interfaces;
        using BeldeRex.QuickSQL.Shared.ServerProfiles;
        [assembly: BeldeRex.Attributes.Plugin("TestDb.Entry")]
        [assembly: ServerPlugin(typeof(TestDb.Connection))]
        namespace TestDb {
            public class Entry : QuickSqlPluginBase, IDatabaseConnectPlugin {
                public override bool IsActive { get { return false; } }
                public override void Start(PluginContract contract) { }
                public override void Stop() { }
                public override void SetLanguage(string language) { }
                public DatabaseConnectBase ConnectToServer(IPluginContract c, string h, string u, string p) { return new Connection(); }
            }
            [ServerProfile(Name = "TestDb")]
            public class Connection : DatabaseConnectBase {
                public override string Database { get; protected set; }
                public override string DescribeSql { get { return ""; } }
                public override bool CanChangeDatabase { get { return false; } }
                public override void Connect(string database = "") { }
                public override void ConnectToDatabase(string database) { }
                public override void ReloadDatabases() { }
                public override Dictionary<string, TableType> GetTablesInDatabase(string d, bool all, TableType? t = null) { return null; }
                public override Dictionary<string, TableType> GetTablesInDatabase(bool all, TableType? t = null) { return null; }
            }
        }
        """;

    /// <summary>
    /// ToLower turns the bool into true or false. The interfaces markup is inserted as it stands
    /// after baseClass.
    /// </summary>
    private static string PluginInfo(bool unpack, string interfaces) => $"""
        <plugin xmlns="urn:quicksql-test-plugin">
          <info>
            <title>Test DB</title><version>1.2.3</version><assemblyDll>TestDb.dll</assemblyDll>
            <requiresUnpack>{unpack.ToString().ToLower()}</requiresUnpack>
            <baseClass>BeldeRex.QuickSQL.Shared.Plugins.QuickSqlPluginBase</baseClass>{interfaces}
          </info>
          <entries><entry type="File">TestDb.dll</entry></entries>
        </plugin>
        """;

    /// <summary>
    /// Each entry is written from its byte array. Disposing the archive at the end of the method
    /// finishes the zip file.
    /// </summary>
    private static void Zip(string file, params (string Name, byte[] Data)[] entries)
    {
        using var zip = new ZipArchive(File.Create(file), ZipArchiveMode.Create);
        foreach (var (name, data) in entries)
        {
            using Stream stream = zip.CreateEntry(name).Open();
            stream.Write(data, 0, data.Length);
        }
    }

    [Fact]
    public async Task ConnectPluginLoadsFromItsZipAndAZipWithoutInfoIsRecorded()
    {
        string plugins = Directory.CreateDirectory(Path.Combine(dir, "Plugins")).FullName;
        // References the assemblies that define PluginBase and DatabaseConnectBase so the source
        // compiles, and writes TestDb.dll into the temp folder.
        var options = new CompilerParameters(
            ["System.dll", "System.Data.dll", typeof(PluginBase).Assembly.Location, typeof(DatabaseConnectBase).Assembly.Location],
            Path.Combine(dir, "TestDb.dll"));
        CompilerResults compiled = new CSharpCodeProvider().CompileAssemblyFromSource(options, PluginSource);
        // A compile error stops the test here, before any zip is built.
        Assert.Empty(compiled.Errors);
        byte[] dll = File.ReadAllBytes(compiled.PathToAssembly);
        Zip(Path.Combine(plugins, "TestDb.zip"), ("plugininfo.xml", Encoding.UTF8.GetBytes(PluginInfo(true,
            "<interface>BeldeRex.QuickSQL.Shared.Plugins.Interfaces.IDatabaseConnectPlugin</interface>"))), ("TestDb.dll", dll));
        Zip(Path.Combine(plugins, "InMemory.zip"), ("plugininfo.xml", Encoding.UTF8.GetBytes(PluginInfo(false, ""))), ("TestDb.dll", dll));
        Zip(Path.Combine(plugins, "Broken.zip"), ("TestDb.dll", dll));
        // Temp is the folder that unpacked plugins are extracted into.
        var loader = new PluginZipLoader(new DirectoryInfo(Path.Combine(dir, "Temp")), plugins);

        // Single expects exactly one connect plugin: the one from the zip that declares
        // IDatabaseConnectPlugin.
        var connect = (await loader.GetConnectPluginAsync()).Single();

        Assert.Equal(("TestDb", "TestDb.Connection"), (connect.Name, connect.ConnectionType.FullName));
        Assert.Equal(new Version(1, 2, 3), connect.ZipPluginInfo.Version);
        // The unpacking zip's assembly is expected in a TestDb folder under Temp.
        Assert.True(File.Exists(Path.Combine(dir, "Temp", "TestDb", "TestDb.dll")));
        // The only plugin that needs no unpacking is the one from InMemory.zip.
        var inMemory = (await loader.GetPluginsAsync()).Single(p => !p.RequiresUnpack);
        Assert.Equal("TestDb.Entry", (await loader.GetOrLoadPluginAsync(inMemory)).GetType().FullName);
        // The zip without plugininfo.xml doesn't make loading throw; its exception is kept in
        // LoadExceptions under the zip's path.
        Assert.IsType<PluginNotFoundException>(loader.LoadExceptions[Path.Combine(plugins, "Broken.zip")]);
    }

    [Fact]
    public void ContractRefusesAValueForANameItDoesNotDeclare()
    {
        var contract = new DeclaringContract();

        // Setting a name the contract never declared throws ArgumentException and leaves the
        // declared keys unchanged.
        Assert.Throws<ArgumentException>(() => contract.Set("undeclared", 1));
        Assert.Equal(["declared"], contract.GetKeyDictionary().Keys);
    }

    private sealed class DeclaringContract : BeldeRex.Plugins.PluginContract
    {
        /// <summary>
        /// Declares the only name the contract accepts, with its type.
        /// </summary>
        public DeclaringContract() => CreateContractDict(new Dictionary<string, Type> { { "declared", typeof(int) } });

        /// <summary>
        /// Passes the call through to the base class's SetValue so the test can reach it.
        /// </summary>
        public void Set<T>(string key, T value) => SetValue(key, value);
    }
}
