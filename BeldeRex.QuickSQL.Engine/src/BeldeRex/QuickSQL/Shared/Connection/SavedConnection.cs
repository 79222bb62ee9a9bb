using BeldeRex.Data.Xml;
using BeldeRex.QuickSQL.Engine;
using BeldeRex.QuickSQL.Shared.ServerProfiles;
using System.Xml;

namespace BeldeRex.QuickSQL.Shared.Connection;
/// <summary>
/// This class defines a saved connection configuration
/// </summary>
public class SavedConnection : IXmlObject, IEqualityComparer<SavedConnection>
{
    /// <summary>
    /// The same key must be used for Encrypt and Decrypt, so changing it leaves every stored
    /// password unreadable; GetPassword would then hand back the stored ciphertext unchanged.
    /// </summary>
    private static readonly string key = "<saved-connection-key>";
    /// <summary>
    /// Create a new instance of the <see cref="SavedConnection"/>
    /// </summary>
    /// <param name="databaseConnectBase"></param>
    public SavedConnection(DatabaseConnectBase databaseConnectBase)
    {
        DataSource = databaseConnectBase.DataSource;
        User = databaseConnectBase.User;
        // Only the encrypted form is kept on the instance and written to XML; GetPassword decrypts
        // it when a connection is opened.
        Password = BeldeRex.QuickSQL.Engine.Password.Encrypt(key, databaseConnectBase.Password);
        AssemblyFileName = Path.GetFileName(databaseConnectBase.GetType().Assembly.Location);
        // The connection type must carry a ServerProfileAttribute, otherwise the cast below yields
        // null and reading Name throws.
        var att = Attribute.GetCustomAttribute(databaseConnectBase.GetType(), typeof(ServerProfileAttribute));
        ProfileName = ((ServerProfileAttribute)att).Name;
        LastConnected = DateTime.Now;
        Database = databaseConnectBase.Database;
    }
    /// <summary>
    /// Load a connection string from an <see cref="XmlNode"/>/>
    /// </summary>
    /// <param name="node"></param>
    public SavedConnection(XmlNode node)
    {
        // A missing child element leaves the matching property null rather than throwing, so files
        // written without the optional database element still load.
        DataSource = node["dataSource"]?.InnerText;
        User = node["user"]?.InnerText;
        Password = node["password"]?.InnerText;
        AssemblyFileName = node["assemblyFile"]?.InnerText;
        ProfileName = node["profile"]?.InnerText;
        Database = node["database"]?.InnerText;
        // LastConnected is stored as DateTime.ToBinary ticks; when the element is absent it falls
        // back to the current time. A present but non-numeric value makes long.Parse throw.
        LastConnected = DateTime.FromBinary(long.Parse(node["lastConnected"]?.InnerText ?? DateTime.Now.ToBinary().ToString()));
    }
    /// <summary>
    /// The path to the data source
    /// </summary>
    public string DataSource { get; set; }
    /// <summary>
    /// The encrypted password for the data source
    /// </summary>
    public string Password { get; set; }
    /// <summary>
    /// The database to connect to
    /// </summary>
    public string Database { get; set; }
    /// <summary>
    /// The username to connect to the data source
    /// </summary>
    public string User { get; set; }
    /// <summary>
    /// The name of the assembly that contains the <see cref="DatabaseConnectBase"/> instance
    /// </summary>
    public string AssemblyFileName { get; set; }
    /// <summary>
    /// The name of the <see cref="DatabaseConnectBase"/> instance type
    /// </summary>
    public string ProfileName { get; set; }
    /// <summary>
    /// The <see cref="DateTime"/> this connection was last connected to
    /// </summary>
    public DateTime LastConnected { get; set; }
    /// <inheritdoc/>
    public bool Equals(SavedConnection? x, SavedConnection? y)
    {
        // Non-short-circuit OR evaluates both sides; any null argument, including both null,
        // compares as not equal.
        if (x == null | y == null)
        {
            return false;
        }
        else if (x.DataSource == y.DataSource
            && (x.User == y.User || string.IsNullOrWhiteSpace(x.User) && string.IsNullOrWhiteSpace(y.User))
            && x.AssemblyFileName == y.AssemblyFileName
            && x.ProfileName == y.ProfileName
            && x.Database == y.Database)
        {
            return true;
        }
        return false;
    }
    /// <inheritdoc/>
    public override bool Equals(object? obj)
    {
        return Equals(this, obj as SavedConnection);
    }
    /// <inheritdoc/>
    public int GetHashCode(SavedConnection obj)
    {
        return obj.GetHashCode();
    }
    /// <inheritdoc/>
    public override int GetHashCode()
    {
        // Hashes what Equals compares, the password left out; a blank user hashes as none.
        return (DataSource + User?.Trim() + AssemblyFileName + ProfileName + Database).GetHashCode();
    }
    /// <inheritdoc/>
    public override string ToString()
    {
        var src = DataSource;
        // Full file paths, as used by file-based sources, are shortened to the file name for
        // display, e.g. C:\db\app.sqlite shows as app.sqlite.
        if (Path.IsPathRooted(src))
        {
            src = Path.GetFileName(src);
        }
        // Example: "[Profile] sa@server:master", or "[Profile] server" when there is no user or
        // database.
        var returnValue = string.IsNullOrWhiteSpace(User) ? $"[{ProfileName}] {src}" : $"[{ProfileName}] {User}@{src}";

        if (!string.IsNullOrWhiteSpace(Database))
        {
            returnValue = $"{returnValue}:{Database}";
        }
        return returnValue;
    }
    /// <summary>
    /// Returns a user/source display
    /// </summary>
    /// <returns></returns>
    public string GetUserSourceDisplay()
    {
        var src = DataSource;
        if (Path.IsPathRooted(src))
        {
            src = Path.GetFileName(src);
        }
        return string.IsNullOrWhiteSpace(User) ? src : $"{User}@{src}";
    }
    /// <summary>
    /// Get the decrypted password
    /// </summary>
    /// <returns></returns>
    public string GetPassword()
    {
        return BeldeRex.QuickSQL.Engine.Password.Decrypt(key, Password);
    }
    /// <inheritdoc/>
    public XmlNode ToXmlNode(XmlCreator creator)
    {
        XmlNode node = creator.CreateNode("connection");
        void CreateAndAppend(string name, string innerText) =>
            creator.CreateAndAppendNode(name, innerText, "", node);
 
        CreateAndAppend("dataSource", DataSource);
        CreateAndAppend("user", User);
        CreateAndAppend("password", Password);
        // The database element is written only when set; the XML constructor then reads it back as
        // null.
        if (!string.IsNullOrWhiteSpace(Database))
        {
            CreateAndAppend("database", Database);
        }
        CreateAndAppend("assemblyFile", AssemblyFileName);
        CreateAndAppend("profile", ProfileName);
        // Stored as ToBinary so the DateTimeKind survives the round trip through the constructor.
        creator.CreateAndAppendNode("lastConnected", LastConnected.ToBinary(), "", node);

        return node;
    }
}
