using Shell32;

namespace BeldeRex.QuickSQL.Engine;

/// <summary>
/// Contains methods to work with shortcut files
/// </summary>
internal class ShortcutFile : IDisposable
{
    private ShellLinkObject? shortcutLink;
    private readonly Shell shell;
    /// <summary>
    /// Create a new instance of the <see cref="ShortcutFile"/> class
    /// </summary>
    private ShortcutFile()
    {
        // The Shell COM object is used to read and write the .lnk data.
        shell = new ShellClass();
    }
    /// <summary>
    /// The underlying <see cref="FileInfo"/> object
    /// </summary>
    public FileInfo ShortcutFileInfo { get; }
    /// <summary>
    /// Create a new instance of the <see cref="ShortcutFile"/> class
    /// </summary>
    /// <param name="file"></param>
    public ShortcutFile(FileInfo file) : this()
    {
        // For a file that does not exist, shortcutLink stays null, so Path, Arguments,
        // GetIconLocation and Save throw until the file exists.
        if (file.Exists)
        {
            var item = shell.NameSpace(file.DirectoryName).ParseName(file.Name);
            shortcutLink = (ShellLinkObject)item.GetLink;
        }
        ShortcutFileInfo = file;
    }

    /// <summary>
    /// Create a new instance of the <see cref="ShortcutFile"/> class
    /// </summary>
    /// <param name="path"></param>
    public ShortcutFile(string path) : this(new FileInfo(path)) { }
    /// <summary>
    /// Get or sets the shortcut target
    /// </summary>
    public string Path { get => shortcutLink.Path; set => shortcutLink.Path = value; }
    /// <summary>
    /// Gets or sets the shortcuts arguments
    /// </summary>
    public string Arguments { get => shortcutLink.Arguments; set => shortcutLink.Arguments = value; }
    /// <summary>
    /// Get the icon location path
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public int GetIconLocation(out string path)
    {
        return shortcutLink.GetIconLocation(out path);
    }
    /// <summary>
    /// Saves the shortcut
    /// </summary>
    public void Save()
    {
        shortcutLink.Save();
    }
    /// <summary>
    /// Create a new instance of the <see cref="ShortcutFile"/>
    /// </summary>
    /// <param name="shortcutFile"></param>
    /// <param name="targetFile"></param>
    /// <param name="arguments"></param>
    /// <param name="iconFile"></param>
    /// <param name="iconIndex"></param>
    /// <returns></returns>
    public static ShortcutFile? CreateShortcut(FileInfo shortcutFile, FileInfo targetFile, string arguments, string iconFile = "", int iconIndex = 0)
    {
        // An empty file is created first because the shell can only parse a name that already
        // exists in its folder.
        using (shortcutFile.Create()) { }
        var shell = new ShellClass();
        var folder = shell.NameSpace(shortcutFile.DirectoryName);
        var item = folder.ParseName(shortcutFile.Name);
        // ParseName returns null when the shell cannot find the item; the method then returns
        // null.
        if (item is not null)
        {
            var link = (ShellLinkObject)item.GetLink;
            if (!string.IsNullOrWhiteSpace(iconFile))
            {
                link.SetIconLocation(iconFile, iconIndex);
            }
            link.Arguments = arguments;
            // The working directory is set to the target's folder, so relative paths resolve next
            // to the executable.
            link.Path = targetFile.FullName;
            link.WorkingDirectory = targetFile.DirectoryName;
            link.Save();
            // A new wrapper is returned so its link is read back from the saved file.
            return new ShortcutFile(shortcutFile);
        }
        return null;
    }

    #region IDisposable
    // To detect redundant calls
    private bool disposedValue;

    protected virtual void Dispose(bool disposing)
    {
        if (!disposedValue)
        {
            // Only the COM reference is dropped; the shell object itself is not released.
            shortcutLink = null;
            disposedValue = true;
        }
    }

    ~ShortcutFile()
    {
        Dispose(disposing: false);
    }

    public void Dispose()
    {
        // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }
    #endregion
}
