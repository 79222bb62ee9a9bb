using System;
using System.IO;

namespace BeldeRex.QuickSQL.Shared.Plugins;

public abstract class QuickSqlPluginBase : BeldeRex.Plugins.PluginBase
{
    public abstract void SetLanguage(string language);

    /// <summary>
    /// Loads a native library only when x64 matches the process's bitness, so a plugin can call
    /// this once per architecture and only the matching call loads.
    /// </summary>
    protected static void NativeLoad(bool x64, params string[] paths)
    {
        if (x64 == Environment.Is64BitProcess)
        {
            // Path.Combine joins the parts in order; a rooted later part discards the earlier
            // ones.
            BeldeRex.Windows.Tools.Win32API.LoadDll(Path.Combine(paths));
        }
    }
}
