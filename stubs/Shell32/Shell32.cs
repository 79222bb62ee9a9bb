// Stand-in for the Shell32 COM library (Microsoft Shell Controls and Automation), absent here: only
// the members ShortcutFile.cs calls. ShellLinkObject reads and writes .lnk files itself, in the
// Shell Link Binary File Format ([MS-SHLLINK]).
using System.Text;

namespace Shell32;

/// <summary>
/// The shell, which opens folders.
/// </summary>
public interface Shell
{
    /// <summary>
    /// Gets the folder at the path <paramref name="vDir"/>.
    /// </summary>
    Folder NameSpace(object vDir);
}

/// <summary>
/// The shell of the file system.
/// </summary>
public class ShellClass : Shell
{
    /// <inheritdoc/>
    public Folder NameSpace(object vDir) => new(vDir.ToString());
}

/// <summary>
/// A folder of the file system.
/// </summary>
public class Folder
{
    private readonly string directory;
    internal Folder(string directory) => this.directory = directory;
    /// <summary>
    /// Gets the file <paramref name="bName"/> in this folder, or null when it does not exist.
    /// </summary>
    public FolderItem ParseName(string bName)
    {
        string file = Path.Combine(directory, bName);
        return File.Exists(file) ? new FolderItem(file) : null;
    }
}

/// <summary>
/// A file in a <see cref="Folder"/>.
/// </summary>
public class FolderItem
{
    private readonly string file;
    internal FolderItem(string file) => this.file = file;
    /// <summary>
    /// Gets the file read as a <see cref="ShellLinkObject"/>.
    /// </summary>
    public object GetLink => new ShellLinkObject(file);
}

/// <summary>
/// A shortcut (.lnk) file: read when made, written by <see cref="Save"/>.
/// </summary>
public class ShellLinkObject
{
    private static readonly Guid LinkClsid = new("00021401-0000-0000-C000-000000000046");
    private const int HasLinkTargetIDList = 0x1, HasLinkInfo = 0x2, HasName = 0x4, IsUnicode = 0x80;
    private const int LinkInfoHeaderSize = 0x24, VolumeIDSize = 0x11;
    private readonly string file;
    // The StringData in file order: NAME, RELATIVE_PATH, WORKING_DIR, COMMAND_LINE_ARGUMENTS and
    // ICON_LOCATION, present when LinkFlags has HasName shifted left by the index.
    private readonly string[] strings = ["", "", "", "", ""];
    private int iconIndex;

    internal ShellLinkObject(string file)
    {
        this.file = file;
        byte[] data = File.ReadAllBytes(file);
        // A new, empty file holds no link yet.
        if (data.Length == 0)
            return;
        using var reader = new BinaryReader(new MemoryStream(data));
        if (reader.ReadInt32() != 0x4C || new Guid(reader.ReadBytes(16)) != LinkClsid)
            throw new InvalidDataException($"{file} is not a shell link file.");
        int flags = reader.ReadInt32();
        reader.BaseStream.Position = 0x38;
        iconIndex = reader.ReadInt32();
        reader.BaseStream.Position = 0x4C;
        if ((flags & HasLinkTargetIDList) != 0)
        {
            int idListSize = reader.ReadUInt16();
            reader.BaseStream.Position += idListSize;
        }
        if ((flags & HasLinkInfo) != 0)
        {
            int start = (int)reader.BaseStream.Position;
            Path = ReadLocalPath(data, start);
            reader.BaseStream.Position = start + reader.ReadInt32();
        }
        for (int i = 0; i < strings.Length; i++)
        {
            if ((flags & (HasName << i)) != 0)
            {
                int count = reader.ReadUInt16();
                strings[i] = (flags & IsUnicode) != 0
                    ? Encoding.Unicode.GetString(reader.ReadBytes(count * 2))
                    : Encoding.Default.GetString(reader.ReadBytes(count));
            }
        }
    }

    /// <summary>
    /// Gets or sets the target's full path.
    /// </summary>
    public string Path { get; set; } = "";
    /// <summary>
    /// Gets or sets the command-line arguments.
    /// </summary>
    public string Arguments { get => strings[3]; set => strings[3] = value ?? ""; }
    /// <summary>
    /// Gets or sets the working directory.
    /// </summary>
    public string WorkingDirectory { get => strings[2]; set => strings[2] = value ?? ""; }
    /// <summary>
    /// Gets the icon file in <paramref name="pbs"/> and returns the icon's index in it.
    /// </summary>
    public int GetIconLocation(out string pbs)
    {
        pbs = strings[4];
        return iconIndex;
    }
    /// <summary>
    /// Sets the icon file and the icon's index in it.
    /// </summary>
    public void SetIconLocation(string bs, int iIcon)
    {
        strings[4] = bs ?? "";
        iconIndex = iIcon;
    }
    /// <summary>
    /// Writes the link to its file.
    /// </summary>
    public void Save()
    {
        int flags = IsUnicode | (Path.Length > 0 ? HasLinkInfo : 0);
        for (int i = 0; i < strings.Length; i++)
        {
            if (strings[i].Length > 0)
                flags |= HasName << i;
        }
        using var writer = new BinaryWriter(File.Create(file));
        // ShellLinkHeader; file attributes, times and size of the target are left 0 (unknown).
        writer.Write(0x4C);
        writer.Write(LinkClsid.ToByteArray());
        writer.Write(flags);
        writer.Write(new byte[0x38 - 0x18]);
        writer.Write(iconIndex);
        writer.Write(1); // ShowCommand: SW_SHOWNORMAL
        writer.Write(new byte[0x4C - 0x40]); // HotKey and reserved
        if (Path.Length > 0)
            WriteLinkInfo(writer);
        foreach (string text in strings)
        {
            if (text.Length > 0)
            {
                writer.Write((ushort)text.Length);
                writer.Write(Encoding.Unicode.GetBytes(text));
            }
        }
        writer.Write(0); // TerminalBlock: no ExtraData
    }

    /// <summary>
    /// Writes a LinkInfo holding the target as LocalBasePath (ANSI and Unicode) on a fixed drive.
    /// </summary>
    private void WriteLinkInfo(BinaryWriter writer)
    {
        byte[] ansi = Encoding.Default.GetBytes(Path + "\0"), unicode = Encoding.Unicode.GetBytes(Path + "\0");
        int basePath = LinkInfoHeaderSize + VolumeIDSize, suffix = basePath + ansi.Length;
        int basePathUnicode = suffix + 1, suffixUnicode = basePathUnicode + unicode.Length;
        writer.Write(suffixUnicode + 2); // LinkInfoSize
        writer.Write(LinkInfoHeaderSize);
        writer.Write(1); // LinkInfoFlags: VolumeIDAndLocalBasePath
        writer.Write(LinkInfoHeaderSize); // VolumeIDOffset
        writer.Write(basePath);
        writer.Write(0); // CommonNetworkRelativeLinkOffset
        writer.Write(suffix);
        writer.Write(basePathUnicode);
        writer.Write(suffixUnicode);
        // VolumeID: size, DRIVE_FIXED, no serial number, label offset, empty label
        writer.Write(VolumeIDSize);
        writer.Write(3);
        writer.Write(0);
        writer.Write(0x10);
        writer.Write((byte)0);
        writer.Write(ansi);
        writer.Write((byte)0); // CommonPathSuffix: empty
        writer.Write(unicode);
        writer.Write((short)0); // CommonPathSuffixUnicode: empty
    }

    /// <summary>
    /// Reads LocalBasePath and CommonPathSuffix of the LinkInfo at <paramref name="start"/>
    /// (Unicode where present); empty for a target on a network share only.
    /// </summary>
    private static string ReadLocalPath(byte[] data, int start)
    {
        int Field(int offset) => BitConverter.ToInt32(data, start + offset);
        string Part(int ansiOffset, int unicodeOffset)
        {
            bool unicode = Field(4) >= LinkInfoHeaderSize && Field(unicodeOffset) != 0;
            int width = unicode ? 2 : 1, from = start + Field(unicode ? unicodeOffset : ansiOffset), to = from;
            while (data[to] != 0 || (unicode && data[to + 1] != 0))
                to += width;
            return (unicode ? Encoding.Unicode : Encoding.Default).GetString(data, from, to - from);
        }
        return (Field(8) & 1) != 0 ? Part(16, 28) + Part(24, 32) : "";
    }
}
