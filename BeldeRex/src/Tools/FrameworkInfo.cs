using System.Runtime.InteropServices;

namespace BeldeRex.Tools;

/// <summary>
/// Describes the runtime the program runs on.
/// </summary>
public static class FrameworkInfo
{
    /// <summary>
    /// The name and version of the running framework, e.g. ".NET Framework 4.8.9032.0" or "Mono 6.8.0.105".
    /// </summary>
    public static string FrameworkVersionString => RuntimeInformation.FrameworkDescription;
}
