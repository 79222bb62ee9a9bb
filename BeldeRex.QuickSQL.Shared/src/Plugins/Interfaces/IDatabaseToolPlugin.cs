using BeldeRex.QuickSQL.Shared.Connection;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BeldeRex.QuickSQL.Shared.Plugins.Interfaces
{
    /// <summary>
    /// Represents a plugin containing methods that return a <see cref="Form" /> after the result has been saved to a file.
    /// </summary>
    public interface IDatabaseToolPlugin
    {
        /// <summary>
        /// Sets the connection that will be used to send custom queries.
        /// </summary>
        DatabaseConnectBase Connection { set; }
        /// <summary>
        /// When called, enumerates the forms implemented by the plugin.
        /// </summary>
        /// <returns>Returns the collection of forms contained by the plugin's assembly.</returns>
        IEnumerable<Form> Forms { get; }
    }
}
