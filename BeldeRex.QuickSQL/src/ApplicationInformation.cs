using BeldeRex.QuickSQL.Engine;
using BeldeRex.Settings;
using BeldeRex.Tools;
using System;
using System.Collections.Generic;
using System.IO;

namespace BeldeRex.QuickSQL;

sealed class ApplicationInformation : AssemblyInfo
{
    /// <summary>
    /// A private constructor and this single instance mean every static member reads the same
    /// assembly data.
    /// </summary>
    static ApplicationInformation Instance { get; } = new();
    public static readonly Guid Guid = new("aeb81362-ba71-4739-a05e-3c7f6e1c7e06");

    public static string ApplicationName => Instance.ProductTitle;
    public static string ApplicationVersionString => Instance.AssemblyVersion.ToString();
    public static Version ApplicationVersion => Instance.AssemblyVersion;

    public static string Copyright => Instance.ProductCopyright;
    internal static string SettingsFolder
    {
        get
        {
            if (Instance.IsOnUsbDrive) { return AppDomain.CurrentDomain.BaseDirectory; }
            else { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"BeldeRex\QuickSQL"); }
        }
    }
    /// <summary>
    /// The list is rebuilt on each read, and the settings file is loaded fresh each time when not
    /// on a USB drive. Any folder that does not exist is created, so reading this property can
    /// write to disk.
    /// </summary>
    public static string[] PluginsFolders
    {
        get
        {
            List<string> paths = [Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins")];
            if (!Instance.IsOnUsbDrive)
            {
                QuickSQLSettings settings = new(Path.Combine(SettingsFolder, "quicksql.set"));
                settings.Load();
                paths.Add(settings.GetDocumentsFolder("Plugins"));
            }
            foreach (string folder in paths) { if (!Directory.Exists(folder)) { Directory.CreateDirectory(folder); } }
            return [.. paths];
        }
    }
    public static string TempPluginsFolder => Path.Combine(Path.GetTempPath(), "BeldeRex QuickSQL", "Plugins");
    public static string MSEWebsite => "https://product.example";

    private ApplicationInformation() { }
}
