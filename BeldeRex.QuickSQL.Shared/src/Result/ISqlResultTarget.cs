using System;

namespace BeldeRex.QuickSQL.Shared.Result;

/// <summary>
/// Repesent an object that creates a text editor environment to receive query results.
/// </summary>
public interface ISqlResultTarget
{
    /// <summary>
    /// Gets the current <see cref="ISqlQueryResult" /> that the environment contains.
    /// </summary>
    ISqlQueryResult Result { get; }
    /// <summary>
    /// When a query is completed from the same environment, change <see cref="Result" /> to an
    /// already existing query on the current window.
    /// </summary>
    /// <param name="result">The <see cref="ISqlQueryResult" /> to switch to.</param>
    void SwitchResult(ISqlQueryResult result);
    /// <summary>
    /// Handles the code when a query is failed to execute.
    /// </summary>
    /// <param name="ex">Represents the exception.</param>
    void QueryFailed(Exception ex);
}
