/*
 * Provides a MySQL connection profile. Connect builds a MySqlConnector connection by reflection
 * from the server, user and password fields, then opens it and loads the sorted database list. It
 * reports progress and failure through the base class's Perform methods. Once the connection is
 * open, the current database is read from the server on each access and switched with USE. Table
 * listing and the SQL prefix helpers quote identifiers with backticks and double any backtick
 * inside a name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using BeldeRex.Plugins;
using System.Data.Common;
using BeldeRex.QuickSQL.Shared.Connection;
using BeldeRex.QuickSQL.Shared.ServerProfiles;
using BeldeRex.Tools;

namespace BeldeRex.QuickSQL.MySQL;

[ServerProfile(Name = "MySql Server")]
public class DCMySQL : DatabaseConnectBase
{
	public DCMySQL() { }

	/// <summary>
	/// Stores the server and credentials only; no connection is made until Connect is called.
	/// </summary>
	public DCMySQL(string dataSource, string user = "", string password = "") : this()
	{
		DataSource = dataSource;
		User = user;
		Password = password;
	}

	public override string Database
	{
		get
		{
			string sql = "select database();";
			// Asks the server on every read, so the value follows any USE run since. A non-string
			// result, such as the NULL returned when no database is selected, gives an empty
			// string.
			object database = CreateCommand(sql).ExecuteScalar();
			if (database is string) { return (string)database; }
			else { return string.Empty; }

		}
		protected set => ConnectToDatabase(value);
	}

	public override string DescribeSql => "DESC `{0}`;";

	public override bool CanChangeDatabase => true;

	public override void Connect(string database = "")
	{
		PerformStartedConnectingToServer();
		try
		{
			string assemblyFile = "MySqlConnector.dll";

			var assemblyInfo = new AssemblyInfo();

			var dllPath = assemblyInfo.AssemblyFolderName;

			string connectionStringBuilderName = "MySqlConnector.MySqlConnectionStringBuilder";
			string databaseConnectionTypename = "MySqlConnector.MySqlConnection";

			Dictionary<string, string> parameterDictionary = new()
			{
				{ "server", DataSource },
				{ "User Id", User },
				{ "password", Password },
				// Zero dates read as DateTime.MinValue, so date columns come back as DateTime.
				{ "Convert Zero Datetime", "true" }
			};

			// A blank name leaves the connection without a default database.
			if (!string.IsNullOrWhiteSpace(database)) parameterDictionary.Add("database", database);

			Connection = ConnectByReflection(dllPath, assemblyFile, connectionStringBuilderName,
				databaseConnectionTypename, (s, e) => PerformConnectionStateChange(e), parameterDictionary);

			Connection.Open();

			// Must follow Open, since ReloadDatabases does nothing unless the state is Open.
			ReloadDatabases();

			PerformFinishedConnectingToServer();
		}
		catch (System.Threading.ThreadAbortException) 
		{
		}
		catch (Exception ex)
		{
			// Failures are reported through the base class rather than rethrown, so callers of
			// Connect see no exception; a ThreadAbortException is swallowed without any report.
			PerformConnectionException(ex);
		}
	}

	public override void ConnectToDatabase(string database)
	{
		// A blank name is ignored and raises no database-changed event.
		if (string.IsNullOrWhiteSpace(database)) return;
		// Backticks in the name are doubled so it stays one quoted identifier, e.g. a`b becomes
		// `a``b`.
		string sql = $"USE `{database.Replace("`", "``")}`";
		CreateCommand(sql).ExecuteNonQuery();
		PerformDatabaseChanged();
	}

	public override Dictionary<string, TableType> GetTablesInDatabase(bool all, TableType? type = null)
	{
		string sql = "show tables;";

		Dictionary<string, TableType> result = new();

		// With no current database selected, the result is an empty dictionary.
		if (!string.IsNullOrWhiteSpace(Database))
		{
			// SHOW TABLES lists views too; the views of the current database are read first to tell them apart.
			HashSet<string> views;
			using (var r = ExecuteReader("SELECT TABLE_NAME FROM information_schema.VIEWS WHERE TABLE_SCHEMA = DATABASE()"))
			{
				views = new(r.Cast<IDataRecord>().Select(i => i.GetString(0)));
			}
			using (var r = ExecuteReader(sql))
			{
				foreach (var a in r.Cast<IDataRecord>().Select(i => new { Name = i.GetString(0), Type = views.Contains(i.GetString(0)) ? TableType.View : TableType.BaseTable }))
				{
					// With all set, or no type given, tables and views are listed together.
					if (all || type is null || a.Type == type)
						result.Add(a.Name, a.Type);
				}
			}
		}
		return result;
	}

	/// <summary>
	/// A null table concatenates as empty, giving SELECT * FROM ``.
	/// </summary>
	public override string GetSelectFromTableSql(string table) => "SELECT * FROM `" + table?.Replace("`", "``") + "`";

	/// <summary>
	/// Ends with WHERE, so the caller must append the condition.
	/// </summary>
	public override string GetDeleteFromTableSql(string table) => "DELETE FROM `" + table?.Replace("`", "``") + "` WHERE";

	public override string GetUpdateTableSql(string table) => "UPDATE `" + table?.Replace("`", "``") + "` SET ";

	public override string GetInsertIntoTableSql(string table) => "INSERT INTO `" + table?.Replace("`", "``") + "` ";

	public override string ToString() => $"[MySQL] {DataSource} - {Database}";

	public override Dictionary<string, TableType> GetTablesInDatabase(string database, bool all, TableType? type = null)
	{
		Dictionary<string, TableType> result;
		var currentDatabase = Database;

		// The requested database is selected only for the listing, and the previous one is
		// selected again afterwards.
		if (database != currentDatabase)
		{
			ConnectToDatabase(database);
			result = GetTablesInDatabase(all, type);
			ConnectToDatabase(currentDatabase);
		}
		else
		{
			result = GetTablesInDatabase(all, type);
		}
		return result;
	}

	public override void ReloadDatabases()
	{
		if (State == ConnectionState.Open)
		{
			string sql = "show databases;";
			using (var r = ExecuteReader(sql))
			{
				// Names are sorted before being stored in Databases.
				this.Databases = r.Cast<IDataRecord>().OrderBy(r => r.GetString(0)).Select(r => r.GetString(0)).ToArray();
			}
		}
	}
}
