/*
 * Connects to Microsoft SQL Server through SqlClient and answers the schema questions of the
 * shared connection base: the database list, the current database, and the tables and views of a
 * database. Connect builds the connection string and replaces any open connection. It then opens
 * the new one, reloads the databases and raises the finished and database-changed notifications in
 * that order; failures go to the base's exception handler instead of being thrown. Setting
 * Database goes through ConnectToDatabase, which checks access before switching. The constructor's
 * delegate is asked on each reload whether system databases are listed.
 */
using BeldeRex.QuickSQL.Shared.Connection;
using BeldeRex.QuickSQL.Shared.ServerProfiles;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading;

namespace BeldeRex.QuickSQL;

[ServerProfile(Name = "Microsoft SQL Server")]
public sealed class DCSqlServer : DatabaseConnectBase
{
    /// <summary>
    /// Invoked on every ReloadDatabases call rather than read once, so a changed setting applies at
    /// the next reload without reconnecting.
    /// </summary>
    Func<bool> getShowSystemDatabase;
    public bool AlwaysUseWindowsAuthentication { get; set; }
    public override bool CanChangeDatabase => true;

    private DCSqlServer(Func<bool> getShowSystemDatabase) => this.getShowSystemDatabase = getShowSystemDatabase;

    public DCSqlServer(Func<bool> getShowSystemDatabase, string datasource, string user = "", string password = "") : this(getShowSystemDatabase)
    {
        DataSource = datasource;
        User = user;
        Password = password;
    }

    public override string Database
    {
        get { return Connection.Database; }
        protected set { ConnectToDatabase(value); }
    }

    public override void ReloadDatabases()
    {
        string query = "SELECT Name FROM sys.sysdatabases";
        // When the delegate returns false, rows whose sid is 0x01 are left out; the names are
        // sorted either way.
        if (!getShowSystemDatabase.Invoke()) { query += " WHERE NOT sid = 0x01"; }
        using var reader = ExecuteReader(query);
        Databases = [.. reader.Cast<IDataRecord>().OrderBy(r => r.GetString(0)).Select(r => r.GetString(0))];
    }

    public override void Connect(string database = "")
    {
        PerformStartedConnectingToServer();
        try
        {
            SqlConnectionStringBuilder sqlConnectionStringBuilder = new();
            // Credentials are used if either value is non-blank, so user "" with password "x"
            // still takes this path. Both blank means integrated security, and
            // AlwaysUseWindowsAuthentication forces integrated security even when credentials are
            // set.
            if (!string.IsNullOrWhiteSpace(User) || !string.IsNullOrWhiteSpace(Password))
            {
                sqlConnectionStringBuilder.UserID = User;
                sqlConnectionStringBuilder.Password = Password;
                if (AlwaysUseWindowsAuthentication) { sqlConnectionStringBuilder.IntegratedSecurity = true; }
            }
            else { sqlConnectionStringBuilder.IntegratedSecurity = true; }
            sqlConnectionStringBuilder.DataSource = DataSource;
            if (!string.IsNullOrWhiteSpace(database) && CanChangeDatabase)
            {
                sqlConnectionStringBuilder.InitialCatalog = database;
            }
            // Only an open connection is disconnected first; any other existing connection object
            // is simply replaced.
            if (Connection is not null && State == ConnectionState.Open) { Disconnect(); }
            Connection = new SqlConnection(sqlConnectionStringBuilder.ConnectionString);
            // Attached before Open so that the opening state change itself reaches the base class.
            Connection.StateChange += (s, e) => PerformConnectionStateChange(e);
            Connection.Open();
            ReloadDatabases();
            PerformFinishedConnectingToServer();
            PerformDatabaseChanged();
        }
        catch (ThreadAbortException) { }
        catch (Exception ex)
        {
            PerformConnectionException(ex);
        }
    }

    /// <summary>
    /// The method returns to its caller at the first await, so the database switch and its
    /// notification can complete after a Database setter call has already returned.
    /// </summary>
    public override async void ConnectToDatabase(string database)
    {
        if (string.IsNullOrWhiteSpace(database)) { return; }
        string query = "SELECT HAS_DBACCESS(@database) AS Access";
        var accessCommand = CreateCommand(query);
        var databaseParameter = accessCommand.CreateParameter();
        databaseParameter.ParameterName = "@database";
        databaseParameter.Value = database;
        accessCommand.Parameters.Add(databaseParameter);
        using (DbDataReader accessResult = await accessCommand.ExecuteReaderAsync())
        {
            // A result of 0 from HAS_DBACCESS means no access, and NULL a database that does not
            // exist, so the switch is skipped silently.
            if (accessResult.HasRows && await accessResult.ReadAsync())
            {
                if (accessResult.IsDBNull(accessResult.GetOrdinal("Access")) || accessResult.GetInt32(accessResult.GetOrdinal("Access")) == 0) { return; }
            }
        }
        // Each closing bracket is doubled so a name such as a]b becomes [a]]b] and is read as one
        // identifier.
        query = $"USE [{database.Replace("]", "]]")}]";
        await CreateCommand(query).ExecuteNonQueryAsync();
        PerformDatabaseChanged();
    }

    public override Dictionary<string, TableType> GetTablesInDatabase(bool all, TableType? type = null)
    {
        return GetTablesInDatabase(Database, all, type);
    }
    public override string DescribeSql => "SP_COLUMNS [{0}]";

    public override string ToString()
    {
        return $"[MSSql] {DataSource} - {Database}";
    }

    public override Dictionary<string, TableType> GetTablesInDatabase(string database, bool all, TableType? type = null)
    {
        // The same bracket doubling protects both three-part names below; a null name stays null.
        database = database?.Replace("]", "]]");
        string query = $"SELECT name, [type] FROM (SELECT name, [type], is_ms_shipped FROM [{database}].Sys.views UNION ALL SELECT name, [type], is_ms_shipped FROM [{database}].Sys.tables) as T WHERE T.is_ms_shipped = 0 order by name";
        // With all set, or no type given, the combined tables-and-views query stays in use, and it
        // also does for a type other than BaseTable or View.
        if (!all && type is not null)
        {
            switch (type)
            {
                case TableType.BaseTable:
                    {
                        query = $"SELECT name, [type] FROM [{database}].sys.tables WHERE is_ms_shipped = 0 order by name";
                        break;
                    }
                case TableType.View:
                    {
                        query = $"SELECT name, [type] FROM [{database}].Sys.views WHERE is_ms_shipped = 0 order by name";
                        break;
                    }
            }
        }
        Dictionary<string, TableType> tables = [];
        using var reader = ExecuteReader(query);
        // The type code is trimmed before comparing; "U" maps to BaseTable and every other code to
        // View.
        foreach (var r in reader.Cast<IDataRecord>().Select(i => new { Name = i.GetString(0), Type = i.GetString(1).Trim() == "U" ? TableType.BaseTable : TableType.View }))
        {
            // A name listed twice, such as a table and a view of that name in two schemas, is
            // kept once.
            tables[r.Name] = r.Type;
        }
        return tables;
    }
}
