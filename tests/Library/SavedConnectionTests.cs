/*
 * Checks the saved-connection list. A SavedConnectionManager writes its entries to an XML file in
 * a fresh temporary folder, and a second manager reading that file must give them back newest
 * first. Each password is stored in another form but can be recovered through GetPassword. A
 * second test checks that SavedConnection equality ignores the password, so two entries that
 * differ only there count as one in a HashSet. TestConnection has no server behind it and carries
 * only the values and profile name that the manager records.
 */
using BeldeRex.QuickSQL.Engine.Connection;
using BeldeRex.QuickSQL.Shared.Connection;
using BeldeRex.QuickSQL.Shared.ServerProfiles;
using Xunit;

namespace BeldeRex.QuickSQL.Tests.Library;

public sealed class SavedConnectionTests : IDisposable
{
    /// <summary>
    /// xUnit builds one instance per test, so each test gets its own random folder under the temp
    /// path and no two tests share a file.
    /// </summary>
    private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

    /// <summary>
    /// The delete is recursive because the tests leave files in the folder.
    /// </summary>
    public void Dispose() => Directory.Delete(dir, true);

    [Fact]
    public void ConnectionsComeBackNewestFirstWithTheirPasswords()
    {
        string file = Path.Combine(dir, "connections.xml");
        var manager = new SavedConnectionManager(file);
        manager.Add(new TestConnection("old-server", "sa", "first", "shop"));
        // An empty user and a null database must survive the round trip; the null is checked on
        // the first loaded entry.
        manager.Add(new TestConnection("new-server", "", "other", null));
        // Connecting again to the same source, user and database replaces the entry.
        manager.Add(new TestConnection("old-server", "sa", "second", "shop"));
        // Without this, the replacing Add would make old-server the newest entry. Backdating it by
        // a day makes the expected order new-server, then old-server.
        manager.Single(c => c.DataSource == "old-server").LastConnected = DateTime.Now.AddDays(-1);
        manager.Save();

        // A new manager on the same file sees only what Save wrote, so this checks the file rather
        // than objects held in memory.
        var loaded = new SavedConnectionManager(file).ToList();

        // Two entries rather than three show that the replacing Add dropped the first old-server
        // entry.
        Assert.Equal(["new-server", "old-server"], loaded.Select(c => c.DataSource));
        var old = loaded[1];
        Assert.Equal(("sa", "shop", "Test"), (old.User, old.Database, old.ProfileName));
        // The stored text is not the plain password, yet GetPassword returns the password of the
        // replacing Add, not the first one.
        Assert.NotEqual("second", old.Password);
        Assert.Equal("second", old.GetPassword());
        Assert.Null(loaded[0].Database);
    }

    [Fact]
    public void ConnectionsThatDifferOnlyInPasswordAreOneInAHashSet()
    {
        // If equality and hashing looked at the password, the set would hold both entries.
        var connections = new HashSet<SavedConnection>
        {
            new(new TestConnection("server", "sa", "first", "shop")),
            new(new TestConnection("server", "sa", "second", "shop"))
        };

        Assert.Single(connections);
    }

    /// <summary>
    /// Gives the connection the profile name "Test" that the first test expects back.
    /// </summary>
    [ServerProfile(Name = "Test")]
    private sealed class TestConnection : DatabaseConnectBase
    {
        public TestConnection(string source, string user, string password, string database) =>
            (DataSource, User, Password, Database) = (source, user, password, database);

        public override string Database { get; protected set; }
        public override string DescribeSql => "";
        public override bool CanChangeDatabase => true;
        /// <summary>
        /// These server members do nothing, because the tests only need the values a saved entry
        /// copies.
        /// </summary>
        public override void Connect(string database = "") { }
        public override void ConnectToDatabase(string database) { }
        public override void ReloadDatabases() { }
        public override Dictionary<string, TableType> GetTablesInDatabase(string database, bool all, TableType? type = null) => [];
        public override Dictionary<string, TableType> GetTablesInDatabase(bool all, TableType? type = null) => [];
    }
}
