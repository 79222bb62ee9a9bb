using BeldeRex.Events;
using BeldeRex.QuickSQL.Shared.Plugins.Interfaces;
using BeldeRex.QuickSQL.Shared.Result;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace BeldeRex.QuickSQL.Shared.Connection;

/// <summary>
/// Base for plugin connections: connects on a background thread, runs queries off the caller's
/// thread and keeps the open results as history.
/// </summary>
public abstract class DatabaseConnectBase : IDisposable, IDatabaseConnectBase
{
    /// <summary>
    /// <see cref="DatabaseConnectBase.User"/> static public property.
    /// </summary>
    public static string STATIC_USER = "User";
    /// <summary>
    /// <see cref="DatabaseConnectBase.Password"/> static public property.
    /// </summary>
    public static string STATIC_PASSWORD = "Password";
    /// <summary>
    /// <see cref="DatabaseConnectBase.DataSource"/> static public property.
    /// </summary>
    public static string STATIC_DATASOURCE = "DataSource";

    #region Private Fields

    private Thread threadConnect;
    private bool enableHistory = true;

    #endregion

    #region Constructors
    /// <summary>
    /// Initializes a new instance of <see cref="DatabaseConnectBase"/>.
    /// </summary>
    protected DatabaseConnectBase()
    {
        Results = new List<ISqlQueryResult>();
    }

    /// <summary>
    /// An open connection is closed first; the connection is disposed in any state.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (threadConnect != null)
            {
                // Interrupt only takes effect when the connect thread blocks, waits or sleeps; a
                // thread busy running does not stop at once.
                threadConnect.Interrupt();
            }
            if (Connection != null)
            {
                if (State == ConnectionState.Open)
                {
                    Connection.Close();
                }
                Connection.Dispose();
            }
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
    #endregion

    /// <summary>
    /// Contains branches for additional databases of the current connection.
    /// </summary>
    public string[] Databases { get; protected set; }
    /// <summary>
    /// Contains the current list or results currently open.
    /// </summary>
    public List<ISqlQueryResult> Results { get; private set; }
    /// <summary>
    /// Indicates the connection handler to change database.
    /// </summary>
    public abstract string Database { get; protected set; }
    /// <summary>
    /// Gets a SQL command that describes a table.
    /// </summary>
    public abstract string DescribeSql { get; }
    /// <summary>
    /// Gets the flag that indicates whether the implementation can change database in an already openned
    /// connection.
    ///
    /// If <see langword="false"/>, the connection to the server will disconnect if an attempt is made to set 
    /// <see cref="Database"/>.
    /// </summary>
    public abstract bool CanChangeDatabase { get; }
    /// <summary>
    /// Provides a thread that tries to connect to the database server.
    /// </summary>
    /// <param name="database">
    /// The target database to attach to. If <see cref="CanChangeDatabase"/> is <see langword="false"/>, this parameter will be ignored.
    /// </param>
    public void StartConnecting(string database)
    {
        // A null start argument becomes an empty string, so Connect always receives a non-null
        // database.
        var start = new ParameterizedThreadStart((obj) => { Connect(obj == null ? string.Empty : obj.ToString()); });
        threadConnect = new Thread(start);
        // The database is passed on only when the implementation can change database and the name
        // is not blank; otherwise Connect gets an empty string.
        if (CanChangeDatabase && !string.IsNullOrWhiteSpace(database))
        {
            threadConnect.Start(database);
        }
        else
        {
            threadConnect.Start();
        }
    }
    /// <summary>
    /// Connects to the desired server specified in the constructor.
    /// </summary>
    /// <param name="database">
    /// The target database to attach to. If <see cref="CanChangeDatabase"/> is <see langword="false"/>, this parameter will be ignored.
    /// </param>
    public abstract void Connect(string database = "");
    /// <summary>
    /// Gets a reference to the current <see cref="DbConnection"/>.
    /// </summary>
    public DbConnection Connection { get; protected set; }
    /// <summary>
    /// Gets the <see cref="ConnectionState"/> of the current <see cref="System.Data.Common.DbConnection"/> object.
    ///
    /// If <see cref="Connection"/> is <see langword="null"/>, it will return <see cref="ConnectionState.Closed"/>.
    /// </summary>
    /// <returns>
    /// </returns>
    public ConnectionState State => Connection == null ? ConnectionState.Closed : Connection.State;

    protected Assembly DriverAssembly { get; private set; }

    /// <summary>
    /// Represents the Server version on which the <see cref="Connection"/> is.
    /// </summary>
    public string ServerVersion => Connection.ServerVersion;

    /// <summary>
    /// Represents the String to connect to the server.
    /// </summary>
    public string ConnectionString => Connection.ConnectionString;

    /// <summary>
    /// Represents the db server tag with the target tag.
    /// </summary>
    public string DataSource { get; protected set; }

    /// <summary>
    /// Represents the username to connect with the target server.
    /// </summary>
    public string User { get; protected set; }
    /// <summary>
    /// Represents the password to connect with target server.
    /// </summary>
    public string Password { get; protected set; }
    /// <summary>
    /// Gets or sets the value that indicates that whether to enable the history feature.<br />
    /// If the value is changed, then the current results will be cleared.
    /// </summary>
    public bool EnableHistory
    {
        get => enableHistory;
        set
        {
            // History is cleared only when the flag actually changes, so setting the same value
            // keeps existing results.
            if (enableHistory != value)
            {
                Results.Clear();
            }
            enableHistory = value;
        }
    }

    /// <summary>
    /// Closing brackets are doubled so the name stays inside one bracketed identifier, for example
    /// "a]b" becomes "[a]]b]"; a null table gives "[]".
    /// </summary>
    public virtual string GetSelectFromTableSql(string table)
    {
        return string.Format("SELECT * FROM [{0}]", table?.Replace("]", "]]"));
    }

    /// <summary>
    /// Returns only the start of the statement; the caller appends the assignments.
    /// </summary>
    public virtual string GetUpdateTableSql(string table)
    {
        return string.Format("UPDATE [{0}] SET ", table?.Replace("]", "]]"));
    }

    /// <summary>
    /// Returns only up to WHERE; the caller must append the condition.
    /// </summary>
    public virtual string GetDeleteFromTableSql(string table)
    {
        return string.Format("DELETE FROM [{0}] WHERE ", table?.Replace("]", "]]"));
    }

    public virtual string GetInsertIntoTableSql(string table)
    {
        return string.Format("INSERT INTO [{0}] ", table?.Replace("]", "]]"));
    }

    /// <summary>
    /// Reloads the list of databases available on the db server.
    /// </summary>
    public abstract void ReloadDatabases();
    /// <summary>
    /// Attempts to connect to the db server with the field <see cref="Database" />.
    /// </summary>
    public abstract void ConnectToDatabase(string database);
    /// <summary>
    /// Closes the current connection and releases its resources.
    /// </summary>
    public void Disconnect()
    {
        // Throws if no connection was ever created, because Connection is used without a null
        // check.
        Connection.Close();
        Dispose();
    }

    public abstract Dictionary<string, TableType> GetTablesInDatabase(string database, bool all, TableType? type = null);
    public abstract Dictionary<string, TableType> GetTablesInDatabase(bool all, TableType? type = null);

    #region Events
    /// <summary>
    /// Occurs when the method <see cref="Connect(string)"/> has been called and execution is connecting with the server.
    /// </summary>
    public event EventHandler StartedConnectingToServer;
    /// <summary>
    /// Performs the <see cref="StartedConnectingToServer"/> event.
    /// </summary>
    protected void PerformStartedConnectingToServer()
    {
        var handler = StartedConnectingToServer;
        handler?.Invoke(this, EventArgs.Empty);
    }
    /// <summary>
    /// Occurs when the method is ready to call <see cref="Connection"/>.
    /// </summary>
    public event EventHandler<StateChangeEventArgs> ConnectionStateChanged;
    /// <summary>
    /// Performs the <see cref="ConnectionStateChanged"/> event.
    /// </summary>
    /// <param name="e">Represents the parameter of connection state changed event.</param> 
    protected void PerformConnectionStateChange(StateChangeEventArgs e)
    {
        var handler = ConnectionStateChanged;
        handler?.Invoke(this, e);
    }
    /// <summary>
    /// Occurs when the query has been excecuted.
    /// </summary>
    public event EventHandler<QueryEventArgs> QueryExcecuted;
    /// <summary>
    /// Performs the <see cref="QueryExcecuted"/> event.
    /// </summary>
    /// <param name="result">Represents the result of the query.</param>
    /// <param name="newWindow">
    /// Indicates whether the result will open in a new window or not.<br />
    /// If <see langword="true" />, the result will open in a new window.<br />
    /// If <see langword="false" />, the result will open in the current <see cref="ISqlResultTarget"/>.
    /// </param>
    protected void PerformQueryExecuted(ISqlQueryResult result, bool newWindow)
    {
        var handler = QueryExcecuted;
        handler?.Invoke(this, new QueryEventArgs(result, newWindow));
    }
    /// <summary>
    /// Occurs when the method tries to excecute a query but an exception has been thrown.
    /// </summary>
    public event EventHandler<ExceptionEventArgs> QueryException;
    /// <summary>
    /// Performs the <see cref="QueryException"/> event.
    /// </summary>
    /// <param name="ex">Represents the exception thrown.</param>
    protected void PerformQueryException(Exception ex)
    {
        var handler = QueryException;
        handler?.Invoke(this, new ExceptionEventArgs(ex));
    }
    /// <summary>
    /// Occurs when a existing connection has been connected to a different database.
    /// </summary>
    public event EventHandler DatabaseChanged;
    /// <summary>
    /// Performs the <see cref="DatabaseChanged"/> event.
    /// </summary>
    protected void PerformDatabaseChanged()
    {
        var handler = DatabaseChanged;
        handler?.Invoke(this, EventArgs.Empty);
    }
    /// <summary>
    /// Occurs when the method has finished connecting to the db server.
    /// 
    /// This event is raised regardless whether the connnection to the server succeded or not.
    /// </summary>
    public event EventHandler FinishedConnectingToServer;
    /// <summary>
    /// Performs the <see cref="FinishedConnectingToServer"/> event.
    /// </summary>
    protected void PerformFinishedConnectingToServer()
    {
        var handler = FinishedConnectingToServer;
        handler?.Invoke(this, EventArgs.Empty);
    }
    /// <summary>
    /// Occurs when theconnection to the server fails.
    /// </summary>
    public event EventHandler<ExceptionEventArgs> ConnectionException;
    /// <summary>
    /// Performs the <see cref="ConnectionException"/> event.
    /// </summary>
    /// <param name="ex">Represents the exception thrown.</param>
    protected void PerformConnectionException(Exception ex)
    {
        var handler = ConnectionException;
        handler?.Invoke(this, new ExceptionEventArgs(ex));
    }
    /// <summary>
    /// Occurs when the result of the query contains new tables to add to.
    /// </summary>
    public event EventHandler HistoryUpdated;
    /// <summary>
    /// Perfoms the <see cref="HistoryUpdated"/> event.
    /// </summary>
    private void PerformHistoryUpdated()
    {
        var handler = HistoryUpdated;
        handler?.Invoke(this, EventArgs.Empty);
    }
    /// <summary>
    /// Occurs when a request to execute a SQL command has been placed.
    /// </summary>
    public event EventHandler StartedExcecutingSql;
    private void PerformStartedExecutingSql()
    {
        var handler = StartedExcecutingSql;
        handler?.Invoke(this, EventArgs.Empty);
    }
    #endregion

    #region Database Methods
    /// <summary>
    /// Creates and prepares a new <see cref="DbCommand"/> object on the connection.
    /// </summary>
    /// <param name="sql">An optional sql command to attach in the command.</param>
    public DbCommand CreateCommand(string sql = "")
    {
        // A blank sql leaves the command text unset so the caller can fill it in later.
        var command = Connection.CreateCommand();
        if (!string.IsNullOrWhiteSpace(sql))
        {
            command.CommandText = sql;
        }
        return command;
    }
    /// <summary>
    /// Excecutes a SQL command and returns a <see cref="DbDataReader"/> object on the current connection based on the 
    /// current <see cref="Database"/>.
    /// </summary>
    /// <param name="sql">The SQL to run on the database.</param>
    /// <returns></returns>
    public DbDataReader ExecuteReader(string sql)
    {
        // The command itself is not disposed here; the caller owns and must dispose the returned
        // reader.
        return CreateCommand(sql).ExecuteReader();
    }
    /// <summary>
    /// Excecutes a SQL command and returns a <see cref="Task{TResult}"/> on the current connection based on the 
    /// current <see cref="Database"/>. When awaited, it provides a <see cref="DbDataReader"/> object as result.
    /// </summary>
    /// <param name="sql">The SQL to run on the database.</param>
    /// <returns>
    /// A task that once awaited, returns the <see cref="DbDataReader"/> object.
    /// </returns>
    public async Task<DbDataReader> ExecuteReaderAsync(string sql)
    {
        return await CreateCommand(sql).ExecuteReaderAsync();
    }
    /// <summary>
    /// Excecutes a SQL command and returns a <see cref="Task{TResult}"/> on the current connection based on the 
    /// current <see cref="Database"/>. When awaited, it provides <typeparamref name="TResult"/> as the result.
    /// </summary>
    /// <typeparam name="TResult">
    /// The class type implementing <see cref="ISqlQueryResult"/>, which returns as the result of the query.
    /// </typeparam>
    /// <param name="sql">The SQL to run on the database.</param>
    /// <param name="sqlFileName">Represents the name of the file where the SQL command is stored.</param>
    /// <param name="resultTarget">Represents the current <see cref="ISqlResultTarget"/> to notify the result switch.</param>
    /// <returns>
    /// A task that when awaited, returns <typeparamref name="TResult"/> object.
    /// </returns>
    public async Task<TResult> ExecuteSqlAsync<TResult>(string sql, string sqlFileName, ISqlResultTarget resultTarget = null)
        where TResult : class, ISqlQueryResult, new()
    {
        // The database is captured before the query so a change made by the query itself, such as
        // a USE statement, can be detected afterwards.
        string currentDatabase;
        try
        {
            currentDatabase = Database;
            PerformStartedExecutingSql();
            // The reader runs on a pool thread; the events below fire on whichever thread resumes
            // after the await.
            var result = await Task.Run(() =>
            {
                var r = new TResult();
                using (var reader = ExecuteReader(sql))
                {
                    r.LoadResult(reader, sqlFileName, sql, currentDatabase);
                }
                return r;
            });
            // Compared against the live connection rather than the Database property, so a switch
            // made by the SQL is still noticed.
            if (Connection.Database != currentDatabase)
            {
                PerformDatabaseChanged();
            }
            // A null target means the result opens in a new window, so the event is raised before
            // the result is stored in history.
            PerformQueryExecuted(result, resultTarget == null);
            AddResult(result, resultTarget);
            return result;
        }
        catch (DbException ex)
        {
            if (resultTarget == null)
            {
                PerformQueryException(ex);
            }
            else
            {
                resultTarget.QueryFailed(ex);
            }
            // Rethrown after notifying, so callers awaiting the task still observe the failure.
            throw;
        }
    }
    /// <summary>
    /// Adds a result to the top level that will persist in the user interface.
    /// </summary>
    /// <typeparam name="TResult">
    /// The type that implements <seealso cref="ISqlQueryResult"/>.
    /// </typeparam>
    /// <param name="result">
    /// The result to add to the top level.
    /// </param>
    /// <param name="resultTarget">
    /// Represents the target <see cref="ISqlResultTarget" /> for which the result will be attached to. If <see langword="null" />,
    /// the method will assume a new result object will be added to the top level in the user interface.
    /// </param>
    protected void AddResult<TResult>(TResult result, ISqlResultTarget resultTarget) where TResult : class, ISqlQueryResult, new()
    {
        // Without history no result is kept; a target still shows its new result.
        if (!EnableHistory)
        {
            resultTarget?.SwitchResult(result);
        }
        // Top-level results are unique by FileName: a second query of the same file updates the
        // existing entry in place instead of adding a duplicate.
        else if (resultTarget == null)
        {
            var existing = Results.Find((r) => r.FileName == result.FileName);
            if (existing == null)
            {
                Results.Add(result);
            }
            else
            {
                existing.ReplaceResult(result);
            }
        }
        else
        {
            // A target whose current result is not in history gets the new result appended;
            // otherwise it takes the old result's slot so the order is kept.
            if (!Results.Contains(resultTarget.Result))
            {
                Results.Add(result);
            }
            else
            {
                Results[Results.IndexOf(resultTarget.Result)] = result;
            }
            resultTarget.SwitchResult(result);
        }
        // Raised for every add or replace, and when history is disabled too.
        PerformHistoryUpdated();
    }
    #endregion

    #region Assembly methods

    /// <summary>
    /// Excecutes all the initialization process to connect to the dabatabase server.
    /// </summary>
    /// <param name="assemblyFolder">The full path to the database driver help assembly.</param>
    /// <param name="assemblyFileName">The filename to look for within <paramref name="assemblyFolder"/> recursively.</param>
    /// <param name="connectionBuilderTypeName">The class name of <see cref="DbConnectionStringBuilder"/> to instaciate.</param>
    /// <param name="connectionTypeName">The class name of <see cref="DbConnection"/> to instanciate.</param>
    /// <param name="stateChangedEvent"></param>
    /// <param name="settings">
    /// Represents the dictionary containing the minimum required paremeters to achieve a successful connection.
    /// </param>
    /// <returns></returns>
    /// <exception cref="DbDriverDoesNotExistException" />
    protected DbConnection ConnectByReflection(string assemblyFolder, string assemblyFileName, string connectionBuilderTypeName,
        string connectionTypeName, StateChangeEventHandler stateChangedEvent, IDictionary<string, string> settings)
    {
        // A missing folder and a missing file both surface as the same driver exception, so
        // callers need only one catch.
        var folder = new DirectoryInfo(assemblyFolder);
        if (!folder.Exists)
        {
            throw new DbDriverDoesNotExistException();
        }
        // With several matches in subfolders, the last one in enumeration order is used, which the
        // file system does not guarantee to be stable.
        var file = folder.GetFiles(assemblyFileName, SearchOption.AllDirectories).LastOrDefault();
        if (file == null)
        {
            throw new DbDriverDoesNotExistException();
        }
        try
        {
            var assembly = Assembly.LoadFrom(file.FullName);
            // Set before the type checks, so DriverAssembly stays assigned even if loading the
            // types fails afterwards.
            DriverAssembly = assembly;
            var connectionBuilderType = assembly.GetType(connectionBuilderTypeName);
            var connectionType = assembly.GetType(connectionTypeName);
            // A type name that is not found gives null here, which throws and is wrapped below
            // like a type mismatch.
            if (!connectionBuilderType.IsSubclassOf(typeof(DbConnectionStringBuilder)) ||
                !connectionType.IsSubclassOf(typeof(DbConnection)))
            {
                throw new TypeLoadException();
            }
            var connectionBuilder = (DbConnectionStringBuilder)Activator.CreateInstance(connectionBuilderType);
            foreach (var setting in settings)
            {
                // Add throws on keys the driver's builder does not recognise, which is reported as
                // a missing driver.
                connectionBuilder.Add(setting.Key, setting.Value);
            }
            var conn = (DbConnection)Activator.CreateInstance(connectionType);
            conn.ConnectionString = connectionBuilder.ToString();
            // The handler is attached before any Open call, so the first state change is delivered
            // too.
            conn.StateChange += stateChangedEvent;
            return conn;
        }
        catch (Exception ex)
        {
            // Every failure, including driver errors, is wrapped so callers see a single exception
            // type with the cause kept as the inner exception.
            throw new DbDriverDoesNotExistException(ex);
        }
    }
    #endregion
}

[Serializable]
public sealed class DbDriverDoesNotExistException : Exception
{
    /// <summary>
    /// The message is a fixed key rather than readable text.
    /// </summary>
    public DbDriverDoesNotExistException(Exception innerException = null) : base("DbDriverDoesNotExist", innerException)
    {

    }
}
