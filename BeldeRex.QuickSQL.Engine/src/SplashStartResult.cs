using BeldeRex.QuickSQL.Shared.Connection;

namespace BeldeRex.QuickSQL.Engine;
/// <summary>
/// The result of the initial screen
/// </summary>
public class SplashStartResult
{
    /// <summary>
    /// Specify the filename to load
    /// </summary>
    public string? FileName { get; set; }
    /// <summary>
    /// Chose to exit or open a new connection
    /// </summary>
    public StartOption StartOption { get; set; } = StartOption.Exit;
    /// <summary>
    /// Contains the database connect instance
    /// </summary>
    public DatabaseConnectBase? DatabaseConnect { get; set; }
}
