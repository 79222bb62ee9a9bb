/*
 * Keeps the open database connections in one list, passes on every event each one raises through a
 * matching event of its own, and records connections in the saved-connection store. A connection
 * must be in the list before BindEvents or UnbindEvents do anything. So adding puts it in the list
 * before binding, and removing unbinds it before taking it out. When a connection reports the
 * Closed state, it is removed and disposed before the state change is passed on. The saved store
 * is written to disk when a connection finishes connecting or changes database.
 */
namespace BeldeRex.QuickSQL.Engine.Connection;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BeldeRex.Data.Xml;
using BeldeRex.Events;
using BeldeRex.QuickSQL.Shared.Connection;
using BeldeRex.QuickSQL.Shared.Result;

public sealed class ConnectionManager : IDatabaseConnectBase, IEnumerable<DatabaseConnectBase>, IDisposable
{
    /// <summary>
    /// Exposed through SavedConnectionManager; the connect and database handlers below add to it
    /// and save it.
    /// </summary>
    private readonly SavedConnectionManager savedConnectionsManager;
    /// <summary>
    /// Membership here controls binding, unbinding, connecting by reference and removal;
    /// AddConnection keeps entries unique.
    /// </summary>
    private readonly List<DatabaseConnectBase> connections;

    public ConnectionManager(string savedConnectionsFileName)
    {
        connections = [];
        savedConnectionsManager = new SavedConnectionManager(savedConnectionsFileName);
    }

    public SavedConnectionManager SavedConnectionManager => savedConnectionsManager;

    public event EventHandler<ExceptionEventArgs>? ConnectionException;
    private void OnConnectionException(object? sender, ExceptionEventArgs e) =>
        ConnectionException?.Invoke(sender, e);

    public event EventHandler<StateChangeEventArgs>? ConnectionStateChanged;
    /// <summary>
    /// The removal runs before subscribers hear of the close, so by the time they do, the
    /// connection is already out of the list, unbound and disposed.
    /// </summary>
    private void OnConnectionStateChanged(object? sender, StateChangeEventArgs e)
    {
        if (e.CurrentState == ConnectionState.Closed)
        {
            this.RemoveConnection((DatabaseConnectBase)sender);
        }

        ConnectionStateChanged?.Invoke(sender, e);
    }

    public event EventHandler? DatabaseChanged;
    /// <summary>
    /// Unlike the finish-connecting handler, this one runs subscribers first and only then records
    /// the connection and writes the store to disk.
    /// </summary>
    private void OnDatabaseChanged(object? sender, EventArgs e)
    {
        DatabaseChanged?.Invoke(sender, e);
        this.SavedConnectionManager.Add((DatabaseConnectBase)sender!);
        this.SavedConnectionManager.Save();
    }

    public event EventHandler? FinishedConnectingToServer;
    private void OnFinishedConnectingToServer(object? sender, EventArgs e)
    {
        // Saved first: recording reads the database on the connecting thread, which must be done
        // before subscribers hand the connection to a window's thread.
        this.SavedConnectionManager.Add((DatabaseConnectBase)sender!);
        this.SavedConnectionManager.Save();
        FinishedConnectingToServer?.Invoke(sender, e);
    }

    public event EventHandler? HistoryUpdated;
    private void OnHistoryUpdated(object? sender, EventArgs e) =>
        HistoryUpdated?.Invoke(sender, e);

    public event EventHandler<QueryEventArgs>? QueryExcecuted;
    private void OnQueryExecuted(object? sender, QueryEventArgs e) =>
        QueryExcecuted?.Invoke(sender, e);

    public event EventHandler<ExceptionEventArgs>? QueryException;
    private void OnQueryException(object? sender, ExceptionEventArgs e) =>
        QueryException?.Invoke(sender, e);

    public event EventHandler? StartedConnectingToServer;
    private void OnStartedConnectingToServer(object? sender, EventArgs e) =>
        StartedConnectingToServer?.Invoke(sender, e);

    public event EventHandler? StartedExcecutingSql;
    private void OnStartedExecutingSql(object? sender, EventArgs e) =>
        StartedExcecutingSql?.Invoke(sender, e);

    /// <summary>
    /// Does nothing for a connection that is not in the list; binding a listed connection twice
    /// attaches each handler twice, because += adds duplicates.
    /// </summary>
    public void BindEvents<TConnection>(TConnection connection)
        where TConnection : DatabaseConnectBase
    {
        if (connections.Contains(connection))
        {
            connection.ConnectionException += OnConnectionException;
            connection.ConnectionStateChanged += OnConnectionStateChanged;
            connection.DatabaseChanged += OnDatabaseChanged;
            connection.FinishedConnectingToServer += OnFinishedConnectingToServer;
            connection.HistoryUpdated += OnHistoryUpdated;
            connection.QueryExcecuted += OnQueryExecuted;
            connection.QueryException += OnQueryException;
            connection.StartedConnectingToServer += OnStartedConnectingToServer;
            connection.StartedExcecutingSql += OnStartedExecutingSql;
        }
    }

    /// <summary>
    /// Also requires list membership, so it has to run while the connection is still listed.
    /// </summary>
    public void UnbindEvents<TConnection>(TConnection connection)
        where TConnection : DatabaseConnectBase
    {
        if (connections.Contains(connection))
        {
            connection.ConnectionException -= OnConnectionException;
            connection.ConnectionStateChanged -= OnConnectionStateChanged;
            connection.DatabaseChanged -= OnDatabaseChanged;
            connection.FinishedConnectingToServer -= OnFinishedConnectingToServer;
            connection.HistoryUpdated -= OnHistoryUpdated;
            connection.QueryExcecuted -= OnQueryExecuted;
            connection.QueryException -= OnQueryException;
            connection.StartedConnectingToServer -= OnStartedConnectingToServer;
            connection.StartedExcecutingSql -= OnStartedExecutingSql;
        }
    }

    /// <summary>
    /// The connection is added before binding because BindEvents ignores connections not yet in the
    /// list; one already present is left as it is, so its handlers are not bound again.
    /// </summary>
    public void AddConnection<TConnection>(TConnection connection)
        where TConnection : DatabaseConnectBase
    {
        if (!connections.Contains(connection))
        {
            connections.Add(connection);
            this.BindEvents(connection);
        }
    }

    /// <summary>
    /// An index outside the list throws from the indexer; a connection in any state other than
    /// Closed, such as Open or Connecting, is left alone.
    /// </summary>
    public void StartConnecting(int index, string database)
    {
        DatabaseConnectBase connection = connections[index];
        if (connection is not null)
        {
            if (connection.State == ConnectionState.Closed)
            {
                connection.StartConnecting(database);
            }
        }
    }

    /// <summary>
    /// Unlike the index overload, this one does not check the connection's state; it only requires
    /// the connection to be in the list.
    /// </summary>
    public void StartConnecting<TConnection>(TConnection connection, string database)
        where TConnection : DatabaseConnectBase
    {
        if (connections.Contains(connection))
        {
            connection.StartConnecting(database);
        }
    }

    /// <summary>
    /// Order matters: unbind while the connection is still listed, then drop it from the list, then
    /// dispose it. The Closed state handler also calls this, passing the sender.
    /// </summary>
    public void RemoveConnection<TConnection>(TConnection connection)
        where TConnection : DatabaseConnectBase
    {
        if (connections.Contains(connection))
        {
            this.UnbindEvents(connection);
            connections.Remove(connection);
            connection.Dispose();
        }
    }

    /// <summary>
    /// Unbinding first works because the connection is still listed at that point; a bad index
    /// throws before anything changes.
    /// </summary>
    public void RemoveConnection(int index)
    {
        DatabaseConnectBase connection = connections[index];
        if (connection is not null)
        {
            this.UnbindEvents(connection);
            connections.RemoveAt(index);
            connection.Dispose();
        }
    }

    /// <summary>
    /// Iterates a copy because each RemoveConnection call shrinks the live list, which would break
    /// enumeration of that list.
    /// </summary>
    public void Clear() => connections.ToList().ForEach(RemoveConnection);

    /// <summary>
    /// Filtering is deferred, so the result reflects the list as it is when enumerated, not when
    /// this method is called.
    /// </summary>
    public IEnumerable<TConnection> GetConnections<TConnection>() where TConnection : DatabaseConnectBase =>
        connections.OfType<TConnection>();

    public IEnumerator<DatabaseConnectBase> GetEnumerator() => connections.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    /// <summary>
    /// Disposes each connection without unbinding it or emptying the list; iterating a snapshot
    /// keeps the loop valid if the list changes while connections are disposed.
    /// </summary>
    public void Dispose()
    {
        foreach (DatabaseConnectBase connection in connections.ToArray())
        {
            connection.Dispose();
        }
    }
}
