/*
 * Carries a query result to QueryExcecuted handlers, with NewWindow true when no result target was
 * given.
 */
using System;

namespace BeldeRex.QuickSQL.Shared.Result;

public sealed class QueryEventArgs : EventArgs
{
    public QueryEventArgs(ISqlQueryResult result, bool newWindow = false)
    {
        NewWindow = newWindow;
        Result = result;
    }

    public bool NewWindow { get; }
    public ISqlQueryResult Result { get; }
}
