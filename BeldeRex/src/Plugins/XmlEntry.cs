/*
 * Describes one archive entry as a name plus a file-or-folder kind; ToString gives forms like
 * "(File) lib\a.dll".
 */
namespace BeldeRex.Plugins
{
    public struct XmlEntry
    {
        public string Name { get; set; }

        public EntryType EntryType { get; set; }

        public readonly override string ToString()
        {
            return $"({System.Enum.GetName(typeof(EntryType), EntryType)}) {Name}";
        }
    }
}
