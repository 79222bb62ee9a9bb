/*
 * Tells whether a plugin entry is a file or a folder.
 */
namespace BeldeRex.Plugins
{
    public enum EntryType
    {
        File,
        Folder
    }
}
