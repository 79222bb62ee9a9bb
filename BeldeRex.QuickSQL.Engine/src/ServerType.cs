using BeldeRex.Linq;
using BeldeRex.QuickSQL.Shared.Connection;
using BeldeRex.QuickSQL.Shared.ServerProfiles;
using System.Linq;

namespace BeldeRex.QuickSQL.Engine;

/// <summary>
/// A wrapper class containing information about connection types 
/// </summary>
public sealed class ServerType
{
    /// <summary>
    /// Create a new instance of the <see cref="ServerType"/> class
    /// </summary>
    /// <param name="type"></param>
    public ServerType(Type type)
    {
        Type = type;
        // Null when the type has no ServerProfileAttribute; ToString then throws.
        Attribute = StaticTools.GetCustomAttributes<ServerProfileAttribute>(type).FirstOrDefault();
    }
    /// <summary>
    /// Create a new instance of the <see cref="ServerType"/> class
    /// </summary>
    public static ServerType NewServerType<TServerType>() where TServerType : DatabaseConnectBase
    {
        return new ServerType(typeof(TServerType));
    }
    /// <summary>
    /// The type defined by the <see cref="ServerProfileAttribute"/>
    /// </summary>
    public Type Type { get; }
    /// <summary>
    /// The <see cref="ServerProfileAttribute"/> for this instance
    /// </summary>
    public ServerProfileAttribute Attribute { get; }
    /// <summary>
    /// Returns the <see cref="ServerProfileAttribute"/> name
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        // This name is the profile name that SavedConnection stores and that appears in its
        // display text.
        return Attribute.Name;
    }
}
