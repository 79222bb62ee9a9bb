using System;
using Microsoft.Win32;

namespace BeldeRex.Windows.Tools
{
    /// <summary>
    /// Information about the operating system.
    /// </summary>
    public static class OSInfo
    {
        /// <summary>
        /// Gets the name of the operating system, e.g. "Windows 10 Pro"; off Windows the
        /// platform's own description is given.
        /// </summary>
        /// <param name="includeVersion">Whether the version number is added to the name.</param>
        public static string GetWindowsName(bool includeVersion)
        {
            var os = Environment.OSVersion;
            if (os.Platform != PlatformID.Win32NT)
                return includeVersion ? os.ToString() : os.Platform.ToString();

            var name = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ProductName", null) as string;
            if (string.IsNullOrWhiteSpace(name))
                name = "Windows";
            return includeVersion ? $"{name} {os.Version}" : name;
        }
    }
}
