using System.IO;
using BeldeRex.QuickSQL.Shared.Connection;
using BeldeRex.QuickSQL.Shared.Result;
using System.Threading.Tasks;

namespace BeldeRex.QuickSQL.Shared.Plugins.Interfaces;

/// <summary>
/// Represents a plugin that provides an async task that creates a file based on a <see cref="ISqlQueryResult"/> given.
/// </summary>
public interface IOutputPlugin
{
    /// <summary>
    /// Creates a file that represents the result object.
    /// If the plugin supports asynchronous save, this method may be use in a separate thread.
    /// </summary>
    /// <param name="contract">
    /// Represents a contract containing all the settings passed from the application (user config for instance).
    /// </param>
    /// <param name="result">
    /// Represents the result to transform into a file.
    /// </param>
    /// <param name="fileName">
    /// Represents the complete path of the file name to save.
    /// </param>
    /// <param name="resultTableIndex">
    /// Represents the specific datatable index contained in the result to extract. -1 represents all of the datatable.
    /// </param>
    Task<FileInfo> SaveOutputAsync(IPluginContract contract, ISqlQueryResult result, string fileName, int resultTableIndex);
}
