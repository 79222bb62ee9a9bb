using System;
using System.IO;

namespace BeldeRex.Plugins
{
    /// <summary>
    /// Description: Defines the functions and properties that a plugin class
    /// must have.
    /// </summary>
    public interface IPluginInfo
    {
        /// <summary>
        /// Returns a <see cref="FileInfo"/> object of the pluign file.
        /// </summary>
        FileInfo File { get; }
        /// <summary>
        /// Checks whether the plugin supports the given interface type.
        /// </summary>
        bool SupportsInterface(Type type);
        bool SupportsInterface<Tcheck>();
        /// <summary>
        /// Takes several types at once; each one is checked like a single interface type.
        /// </summary>
        bool SupportsInterfaces(params Type[] types);
    }
}
