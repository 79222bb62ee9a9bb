/*
 * Tests the MySQL plugin against a live MariaDB. MySqlPluginFixture unpacks MySQL.zip through one
 * shared PluginZipLoader, builds the plugin contract with a small English language resource, and
 * hands out new connections. The test class uses it as a class fixture. Connects run through
 * ConnectAsync, which turns the connection's finished and exception events into a task, and every
 * awaited task goes through Within, so a hang fails after 30 seconds instead of blocking the run.
 * The tests cover connecting, a wrong password, reading another database's tables, changing
 * database, running SQL into an SqlQueryResult, saving connections through ConnectionManager,
 * clearing it and the plugin's active state.
 */
using System.Data;
using System.Data.Common;
using System.Xml;
using BeldeRex.MLI;
using BeldeRex.QuickSQL.Engine.Connection;
using BeldeRex.QuickSQL.Engine.Plugins;
using BeldeRex.QuickSQL.Engine.Result;
using BeldeRex.QuickSQL.Shared.Connection;
using BeldeRex.QuickSQL.Shared.Plugins;
using BeldeRex.QuickSQL.Shared.Plugins.Interfaces;
using Xunit;

namespace BeldeRex.QuickSQL.Tests.MySQL;

/// <summary>
/// Copies the MySQL.zip that the plugin's build packs into a temporary Plugins folder and loads it
/// through the program's PluginZipLoader, once for the test run (<see cref="Loader"/>). Needs the
/// MariaDB that .ci/mariadb starts.
/// </summary>
public sealed class MySqlPluginFixture : IAsyncLifetime
{
    /// <summary>
    /// These are the server, account and database the tests expect the CI database to offer;
    /// NewConnection uses Password unless it is given another one.
    /// </summary>
    public const string Server = "127.0.0.1", User = "quicksql", Password = "quicksql-pw", Database = "quicksql_test";
    /// <summary>
    /// The upper bound for Within: each awaited connect, event or query gives up after 30 seconds.
    /// </summary>
    static readonly TimeSpan timeout = TimeSpan.FromSeconds(30);

    /// <summary>
    /// Holds the language files and the connection files the tests save, with the GUID in N format
    /// keeping the name unique.
    /// </summary>
    public string Folder { get; } = Path.Combine(Path.GetTempPath(), "quicksql-mysql-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Set by InitializeAsync and null before it runs.
    /// </summary>
    public DatabaseConnectPlugin Plugin { get; private set; }
    public PluginContract Contract { get; private set; }

    /// <summary>
    /// The one loader of the run: the plugin stays loaded from the folder it was first unpacked to
    /// and finds its connector there, so that folder is kept until the run ends.
    /// </summary>
    public static readonly Lazy<PluginZipLoader> Loader = new(() =>
    {
        // A folder separate from Folder, holding both the Plugins folder and the Temp folder
        // passed to the loader.
        string folder = Path.Combine(Path.GetTempPath(), "quicksql-plugins-" + Guid.NewGuid().ToString("N"));
        string plugins = Directory.CreateDirectory(Path.Combine(folder, "Plugins")).FullName;
        // The zip is taken from beside the test assemblies.
        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MySQL.zip"), Path.Combine(plugins, "MySQL.zip"));
        // The loader gets Temp as a DirectoryInfo and the Plugins folder that holds the copied
        // zip.
        return new PluginZipLoader(new DirectoryInfo(Path.Combine(folder, "Temp")), plugins);
    });

    public async Task InitializeAsync()
    {
        Directory.CreateDirectory(Folder);
        // Value builds the loader on first use only, so later fixtures reuse it and the plugin it
        // loaded.
        var loader = Loader.Value;
        // Looks the plugin up by the name "MySql Server"; a null result means loading failed.
        Plugin = await loader.GetConnectPluginAsync("MySql Server");
        // On failure, the message lists every load exception, one per line.
        Assert.True(Plugin != null, string.Join("\n", loader.LoadExceptions.Values));
        var languages = new Languages(Folder);
        // Loads a small English resource into the languages object that the contract is built
        // with.
        languages.FromLanguageResource(";;mselang;langc;en-US\n;;lng\nok;OK", "English");
        Contract = PluginZipLoader.GetContract(languages, Folder, Plugin.ZipPluginInfo.File.DirectoryName, loader.PluginExtractFolder(Plugin.ZipPluginInfo), true);
    }

    /// <summary>
    /// The folder goes when the tests end (their domain unloads): the plugin stays loaded from it, and a later
    /// load of the zip from another folder gets this same assembly, which looks here for MySqlConnector.
    /// </summary>
    public Task DisposeAsync()
    {
        // Registers the delete instead of deleting now; an IOException during the delete is
        // swallowed so the unload goes on.
        AppDomain.CurrentDomain.DomainUnload += (s, e) => { try { Directory.Delete(Folder, true); } catch (IOException) { } };
        return Task.CompletedTask;
    }

    /// <summary>
    /// The plugin object from the loaded zip, which NewConnection casts to the connect-plugin
    /// interface.
    /// </summary>
    public QuickSqlPluginBase PluginBase => Plugin.ZipPluginInfo.Plugin;

    /// <summary>
    /// Each call gives a new, unconnected connection to Server as User, and a different password
    /// lets a test provoke a failed login.
    /// </summary>
    public DatabaseConnectBase NewConnection(string password = Password) =>
        ((IDatabaseConnectPlugin)PluginBase).ConnectToServer(Contract, Server, User, password);

    /// <summary>Fails the test when the task does not end within the timeout.</summary>
    public static async Task<T> Within<T>(Task<T> task)
    {
        // Whichever task ends first wins; if the delay wins, the assertion fails with "timed out"
        // while the task may still be running.
        Assert.True(await Task.WhenAny(task, Task.Delay(timeout)) == task, "timed out");
        // Awaiting the finished task returns its value or rethrows its exception.
        return await task;
    }

    /// <summary>Connects on the connection's own thread; returns the exception of a failed connect.</summary>
    public static Task<Exception> ConnectAsync(DatabaseConnectBase connection, string database = "")
    {
        // RunContinuationsAsynchronously keeps the test's continuation off the thread that raises
        // the connection's events.
        var done = new TaskCompletionSource<Exception>(TaskCreationOptions.RunContinuationsAsynchronously);
        // Success gives null and failure gives the exception; if both events fire, TrySetResult
        // keeps the first.
        connection.FinishedConnectingToServer += (s, e) => done.TrySetResult(null);
        connection.ConnectionException += (s, e) => done.TrySetResult(e.Exception);
        // The handlers are attached before StartConnecting, so neither event can be missed.
        connection.StartConnecting(database);
        return Within(done.Task);
    }
}

/// <summary>
/// xUnit passes the shared fixture in through the primary constructor.
/// </summary>
public class MySqlPluginTests(MySqlPluginFixture fixture) : IClassFixture<MySqlPluginFixture>
{
    const string Database = MySqlPluginFixture.Database;

    [Fact]
    public async Task ConnectsAndListsDatabases()
    {
        using var connection = fixture.NewConnection();
        // A null exception means the connect succeeded.
        Assert.Null(await MySqlPluginFixture.ConnectAsync(connection, Database));
        Assert.Equal(ConnectionState.Open, connection.State);
        Assert.Contains(Database, connection.Databases);
        Assert.Equal($"[MySQL] {MySqlPluginFixture.Server} - {Database}", connection.ToString());
    }

    [Fact]
    public async Task WrongPasswordRaisesConnectionException()
    {
        using var connection = fixture.NewConnection("not-the-password");
        // A bad password arrives as a DbException through the ConnectionException event rather
        // than as a thrown error.
        Assert.IsAssignableFrom<DbException>(await MySqlPluginFixture.ConnectAsync(connection, Database));
        Assert.NotEqual(ConnectionState.Open, connection.State);
    }

    [Fact]
    public async Task ReadsTablesOfAnotherDatabase()
    {
        using var connection = fixture.NewConnection();
        // Connects to the mysql database so that the test database is the other one.
        Assert.Null(await MySqlPluginFixture.ConnectAsync(connection, "mysql"));
        // IF NOT EXISTS lets the test run again on the same server.
        connection.CreateCommand($"CREATE TABLE IF NOT EXISTS `{Database}`.`plugin_tables` (id INT)").ExecuteNonQuery();

        var tables = connection.GetTablesInDatabase(Database, true);

        Assert.Equal(TableType.BaseTable, tables["plugin_tables"]);
        // Reading another database's tables must leave the connection's current database
        // unchanged.
        Assert.Equal("mysql", connection.Database);
    }

    [Fact]
    public async Task ConnectToDatabaseRaisesDatabaseChanged()
    {
        using var connection = fixture.NewConnection();
        Assert.Null(await MySqlPluginFixture.ConnectAsync(connection, Database));
        var changed = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
        // The handler reads Database from the sender, so it reports the value at the moment the
        // event fires.
        connection.DatabaseChanged += (s, e) => changed.TrySetResult(((DatabaseConnectBase)s).Database);

        connection.ConnectToDatabase("mysql");

        Assert.Equal("mysql", await MySqlPluginFixture.Within(changed.Task));
    }

    [Fact]
    public async Task ExecutesSqlIntoSqlQueryResult()
    {
        using var connection = fixture.NewConnection();
        Assert.Null(await MySqlPluginFixture.ConnectAsync(connection, Database));

        // 6 * 7 gives 42, and DATABASE() must name the database the connection is on.
        var result = await MySqlPluginFixture.Within(connection.ExecuteSqlAsync<SqlQueryResult>("SELECT 6 * 7 AS answer, DATABASE() AS db", "query.sql"));

        DataRow row = Assert.Single(Assert.Single(result.ResultTables).Rows.Cast<DataRow>());
        // Convert.ToString allows for whatever numeric type the driver returns.
        Assert.Equal("42", Convert.ToString(row["answer"]));
        Assert.Equal(Database, row["db"]);
        // The connection also keeps the result in its Results list.
        Assert.Contains(result, connection.Results);
    }

    [Fact]
    public async Task SavesConnectionsNewestFirstWithEncryptedPassword()
    {
        string file = Path.Combine(fixture.Folder, "savedconnections.xml");
        using var manager = new ConnectionManager(file);
        // The connection to mysql connects first and the one to the test database second, each
        // added to the manager before it connects.
        foreach (string database in new[] { "mysql", Database })
        {
            var connection = fixture.NewConnection();
            manager.AddConnection(connection);
            Assert.Null(await MySqlPluginFixture.ConnectAsync(connection, database));
        }

        var doc = new XmlDocument();
        doc.Load(file);
        // Reads the file directly, with each connection node under savedConnections becoming a
        // SavedConnection.
        var saved = doc.SelectNodes("savedConnections/connection").Cast<XmlNode>().Select(n => new SavedConnection(n)).ToList();
        // The later connect, to the test database, comes first, so the file is newest first.
        Assert.Equal([Database, "mysql"], saved.Select(s => s.Database));
        Assert.All(saved, s => Assert.NotEqual(MySqlPluginFixture.Password, s.Password));
        // Each stored password differs from the plain one, but GetPassword gives it back.
        Assert.All(saved, s => Assert.Equal(MySqlPluginFixture.Password, s.GetPassword()));
    }

    [Fact]
    public async Task ClearClosesTheListedConnections()
    {
        using var manager = new ConnectionManager(Path.Combine(fixture.Folder, "cleared.xml"));
        var connection = fixture.NewConnection();
        manager.AddConnection(connection);
        Assert.Null(await MySqlPluginFixture.ConnectAsync(connection, Database));

        // Clear must both empty the manager and close the connection it held.
        manager.Clear();

        Assert.Empty(manager);
        Assert.Equal(ConnectionState.Closed, connection.State);
    }

    [Fact]
    public async Task PluginStateFollowsConnection()
    {
        // No using here, because the test ends the connection itself with Disconnect.
        var connection = fixture.NewConnection();
        Assert.Null(await MySqlPluginFixture.ConnectAsync(connection, Database));
        // The plugin counts as active while its connection is open and as inactive once it
        // disconnects.
        Assert.True(fixture.PluginBase.IsActive);

        connection.Disconnect();

        Assert.False(fixture.PluginBase.IsActive);
    }
}
