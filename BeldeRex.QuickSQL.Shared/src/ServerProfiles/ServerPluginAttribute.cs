using System;
using System.Reflection;

namespace BeldeRex.QuickSQL.Shared.ServerProfiles
{
    /// <summary>
    /// Specifies a backend data source plugin for a given assembly.<br />
    /// When an assembly is attached with this attribute, it will be loaded in the QuickSQL's plugin manager.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    public sealed class ServerPluginAttribute : Attribute
    {
        /// <summary>
        /// Stores the type that handles connections for this assembly; the value is kept as given,
        /// with no check that it derives from a connection base.
        /// </summary>
        public ServerPluginAttribute(Type connectionClassType)
        {
            ConnectionClassType = connectionClassType;
        }

        public Type ConnectionClassType { get; private set; }
    }
}
