using System;
using System.Runtime.InteropServices;

namespace BeldeRex.Windows.Tools
{
    /// <summary>
    /// Calls into the Windows API. Off Windows the calls do nothing.
    /// </summary>
    public static class Win32API
    {
        private static bool IsWindows => Environment.OSVersion.Platform == PlatformID.Win32NT;

        [DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
        private static extern int SetWindowTheme(IntPtr hWnd, string pszSubAppName, string pszSubIdList);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr LoadLibrary(string lpFileName);

        /// <summary>
        /// Gives the window (a list or tree view) the look of Windows Explorer.
        /// </summary>
        /// <param name="handle">The handle of the window.</param>
        public static void SetExplorerTheme(IntPtr handle)
        {
            if (IsWindows)
                SetWindowTheme(handle, "explorer", null);
        }

        /// <summary>
        /// Loads a native library into the process, so later calls into it find it loaded.
        /// </summary>
        /// <param name="path">The path of the library.</param>
        /// <returns>The module handle, or <see cref="IntPtr.Zero"/> when it was not loaded.</returns>
        public static IntPtr LoadDll(string path)
            => IsWindows ? LoadLibrary(path) : IntPtr.Zero;
    }
}
