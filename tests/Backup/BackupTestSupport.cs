/*
 * Gives the backup tests a fake database connection and shared helpers for window tests.
 * AnsweringConnection hands out a DbConnection whose commands pass their text to Send, which
 * records it in Sent and returns the caller's answer table, either as a reader or as a row count.
 * BackupTestSupport loads the plugin's languages and runs code on the window thread. It also pumps
 * messages until a condition holds, finds controls by name and makes a fresh temporary folder.
 */
using System.Data;
using System.Data.Common;
using System.IO;
using System.Threading;
using BeldeRex.MLI;
using BeldeRex.QuickSQL.Shared.Connection;
using BeldeRex.QuickSQL.SQLServerBackup;
using Xunit;

namespace BeldeRex.QuickSQL.Tests.Backup;

/// <summary>
/// A connection whose server answers each command with the table <c>answer</c> gives for its text,
/// and keeps every text it was sent. Its type name is not DCSqlServer, so the plugin refuses it.
/// </summary>
sealed class AnsweringConnection : DatabaseConnectBase
{
    /// <summary>
    /// Sent is created by its initializer before this body runs, so the inner connection can share
    /// the same list.
    /// </summary>
    public AnsweringConnection(Func<string, DataTable> answer, params string[] databases)
    {
        DataSource = "backupserver";
        Databases = databases;
        Connection = new AnswerDbConnection(answer, Sent);
    }

    public List<string> Sent { get; } = new();
    public override string Database { get; protected set; }
    public override string DescribeSql => "";
    public override bool CanChangeDatabase => false;
    public override void Connect(string database = "") { }
    public override void ReloadDatabases() { }
    public override void ConnectToDatabase(string database) { }
    public override Dictionary<string, TableType> GetTablesInDatabase(string database, bool all, TableType? type = null) => new();
    public override Dictionary<string, TableType> GetTablesInDatabase(bool all, TableType? type = null) => new();

    sealed class AnswerDbConnection(Func<string, DataTable> answer, List<string> sent) : DbConnection
    {
        public override string ConnectionString { get; set; } = "";
        public override string Database => "";
        public override string DataSource => "backupserver";
        public override string ServerVersion => "";
        public override ConnectionState State => ConnectionState.Open;
        public override void ChangeDatabase(string databaseName) { }
        public override void Close() { }
        public override void Open() { }
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => throw new NotSupportedException();
        protected override DbCommand CreateDbCommand() => new AnswerCommand(this, Send);

        /// <summary>
        /// Every command of this connection passes through here. The lock keeps Sent whole when
        /// commands run on several threads. The text is recorded before answer runs, so a text
        /// whose answer throws is still listed.
        /// </summary>
        DataTable Send(string sql)
        {
            lock (sent) sent.Add(sql);
            return answer(sql);
        }

        sealed class AnswerCommand(DbConnection owner, Func<string, DataTable> send) : DbCommand
        {
            public override string CommandText { get; set; }
            public override int CommandTimeout { get; set; }
            public override CommandType CommandType { get; set; }
            public override bool DesignTimeVisible { get; set; }
            public override UpdateRowSource UpdatedRowSource { get; set; }
            protected override DbConnection DbConnection { get => owner; set { } }
            /// <summary>
            /// The parameter collection comes from a real SqlCommand, so code that adds parameters
            /// finds a working collection. Only CommandText ever reaches answer.
            /// </summary>
            protected override DbParameterCollection DbParameterCollection { get; } = new Microsoft.Data.SqlClient.SqlCommand().Parameters;
            protected override DbTransaction DbTransaction { get; set; }
            public override void Cancel() { }
            /// <summary>
            /// A non-query reports the answer table's row count as its affected rows.
            /// </summary>
            public override int ExecuteNonQuery() => send(CommandText).Rows.Count;
            public override object ExecuteScalar() => throw new NotSupportedException();
            public override void Prepare() { }
            protected override DbParameter CreateDbParameter() => new Microsoft.Data.SqlClient.SqlParameter();
            /// <summary>
            /// Each reader call asks answer again and reads the returned table directly.
            /// </summary>
            protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => new DataTableReader(send(CommandText));
        }
    }
}

static class BackupTestSupport
{
    public static readonly string[] LanguageNames = ["English", "Nederlands"];

    /// <summary>The plugin's own languages, loaded as the plugin's Start loads them.</summary>
    public static Languages PluginLanguages(string language)
    {
        var lng = new Languages(typeof(SQLServerBackupPlugin).Assembly);
        lng.FromLanguageName(language);
        return lng;
    }

    /// <summary>
    /// Runs the body on the tests' window thread.
    /// </summary>
    public static void RunSta(Action body) => Ui.Run(body);

    /// <summary>
    /// Runs window messages and continuations until the condition holds, for at most ten seconds.
    /// </summary>
    public static void PumpUntil(Func<bool> condition)
    {
        // The condition is checked every 10 ms between message runs. The final assert fails the
        // test with a message once ten seconds pass without it holding.
        var end = DateTime.Now.AddSeconds(10);
        while (!condition() && DateTime.Now < end)
        {
            Application.DoEvents();
            Thread.Sleep(10);
        }
        Assert.True(condition(), "The window did not get there in time.");
    }

    /// <summary>
    /// Controls.Find searches all descendants. Single throws when the name is missing or found
    /// twice, and the cast throws when the type differs.
    /// </summary>
    public static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();

    /// <summary>
    /// Depth first: each control comes just before its own children.
    /// </summary>
    public static IEnumerable<Control> AllControls(Control parent)
        => parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(AllControls(c)));

    public static string NewTempFolder()
    {
        // The GUID in N form keeps each folder name unique. Nothing here deletes the folder.
        var path = Path.Combine(Path.GetTempPath(), "quicksql-backup-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(path);
        return path;
    }
}
