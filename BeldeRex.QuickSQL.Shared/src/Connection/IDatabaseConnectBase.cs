using BeldeRex.Events;
using BeldeRex.QuickSQL.Shared.Result;
using System;
using System.Data;

namespace BeldeRex.QuickSQL.Shared.Connection
{
    /// <summary>
    /// Events that a connection raises during its lifecycle, so hosts can subscribe without
    /// depending on the base class.
    /// </summary>
    public interface IDatabaseConnectBase
    {
        /// <summary>
        /// Occurs when the method <see cref="DatabaseConnectBase.Connect(string)"/> has been called and execution is connecting with the server.
        /// </summary>
        event EventHandler StartedConnectingToServer;
        /// <summary>
        /// Occurs when the method is ready to call <see cref="DatabaseConnectBase.Connection"/>.
        /// </summary>
        event EventHandler<StateChangeEventArgs> ConnectionStateChanged;
        /// <summary>
        /// Occurs when the query has been excecuted.
        /// </summary>
        event EventHandler<QueryEventArgs> QueryExcecuted;
        /// <summary>
        /// Occurs when the method tries to excecute a query but an exception has been thrown.
        /// </summary>
        event EventHandler<ExceptionEventArgs> QueryException;
        /// <summary>
        /// Occurs when a existing connection has been connected to a different database.
        /// </summary>
        event EventHandler DatabaseChanged;
        /// <summary>
        /// Occurs when the method has finished connecting to the db server.
        /// 
        /// This event is raised regardless whether the connnection to the server succeded or not.
        /// </summary>
        event EventHandler FinishedConnectingToServer;
        /// <summary>
        /// Occurs when theconnection to the server fails.
        /// </summary>
        event EventHandler<ExceptionEventArgs> ConnectionException;
        /// <summary>
        /// Occurs when the result of the query contains new tables to add to.
        /// </summary>
        event EventHandler HistoryUpdated;
        /// <summary>
        /// Occurs when a request to execute a SQL command has been placed.
        /// </summary>
        event EventHandler StartedExcecutingSql;
    }
}
