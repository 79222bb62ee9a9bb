using System.Drawing;

namespace BeldeRex.Windows.Imaging;

public static class IconTools {
    private const int RT_ICON = 3;
    private const int RT_GROUP_ICON = 14;

    /// <summary>
    /// Reads the icons stored in a file from its bytes, without the Windows API, so it works under
    /// mono too. An .ico file gives its one icon; an .exe or .dll (PE) or an .icl (NE) gives one icon
    /// per icon group resource, in resource order, so a position in the list is the icon index the
    /// Windows shell uses. Each icon is taken at the size asked for (Large 32x32, Small 16x16) from
    /// the images it holds. Any other file gives no icons.
    /// </summary>
    public static IEnumerable<Icon> GetIconsFromFile(this FileInfo file, IconSize iconSize) {
        var size = iconSize == IconSize.Large ? new Size(32, 32) : new Size(16, 16);
        var bytes = File.ReadAllBytes(file.FullName);
        var icons = new List<Icon>();

        if (bytes.Length >= 6 && U16(bytes, 0) == 0 && U16(bytes, 2) == 1) {
            // ICONDIR: the image count at 4, then 16-byte entries: 12 bytes describing the image,
            // then the image's offset in the file.
            var images = new List<(byte[] Entry, byte[] Image)>();
            for (int i = 0, p = 6; i < U16(bytes, 4); i++, p += 16) {
                images.Add((Slice(bytes, p, 12), Slice(bytes, I32(bytes, p + 12), I32(bytes, p + 8))));
            }
            icons.Add(ToIcon(images, size));
        } else if (bytes.Length >= 64 && U16(bytes, 0) == 0x5A4D) { // "MZ"
            var (images, groups) = ReadIconResources(bytes);
            foreach (var group in groups) {
                // GRPICONDIR: the image count at 4, then 14-byte entries: the same 12 bytes as in an
                // .ico file, then the id of the RT_ICON resource holding the image.
                var entries = new List<(byte[] Entry, byte[] Image)>();
                for (int i = 0, p = 6; i < U16(group, 4); i++, p += 14) {
                    if (images.TryGetValue(U16(group, p + 12), out var image)) {
                        entries.Add((Slice(group, p, 12), image));
                    }
                }
                if (entries.Count > 0) {
                    icons.Add(ToIcon(entries, size));
                }
            }
        }
        return icons;
    }

    /// <summary>
    /// Writes the images as an .ico stream and loads the icon at the given size from it. Mono reads
    /// only BMP-format images, so PNG-compressed ones are left out when BMP ones exist.
    /// </summary>
    private static Icon ToIcon(List<(byte[] Entry, byte[] Image)> images, Size size) {
        var bmpImages = images.Where(i => !(i.Image.Length > 4 && i.Image[0] == 0x89 && i.Image[1] == (byte)'P')).ToList();
        if (bmpImages.Count > 0) {
            images = bmpImages;
        }

        using var stream = new MemoryStream();
        var writer = new BinaryWriter(stream);
        writer.Write((short)0);
        writer.Write((short)1);
        writer.Write((short)images.Count);
        int offset = 6 + 16 * images.Count;
        foreach (var (entry, image) in images) {
            writer.Write(entry, 0, 8);
            writer.Write(image.Length);
            writer.Write(offset);
            offset += image.Length;
        }
        foreach (var (_, image) in images) {
            writer.Write(image);
        }
        writer.Flush();
        stream.Position = 0;
        return new Icon(stream, size);
    }

    /// <summary>
    /// Reads the RT_ICON resources (by id) and the RT_GROUP_ICON resources (in order) of a PE or NE
    /// file.
    /// </summary>
    private static (Dictionary<int, byte[]> Images, List<byte[]> Groups) ReadIconResources(byte[] b) {
        var images = new Dictionary<int, byte[]>();
        var groups = new List<byte[]>();
        int header = I32(b, 0x3C);

        if (header > 0 && header + 0x26 < b.Length && U16(b, header) == 0x454E) { // "NE"
            // The resource table starts with a shift count; offsets and lengths are in units of
            // 1 << shift. Each type block (type id with the high bit set, count, 4 reserved bytes)
            // is followed by 12-byte entries: offset, length, flags, id; a type id of 0 ends it.
            int table = header + U16(b, header + 0x24);
            int shift = U16(b, table);
            for (int p = table + 2; U16(b, p) != 0;) {
                int type = U16(b, p), count = U16(b, p + 2);
                p += 8;
                for (int i = 0; i < count; i++, p += 12) {
                    if (type == (0x8000 | RT_ICON)) {
                        images[U16(b, p + 6) & 0x7FFF] = Slice(b, U16(b, p) << shift, U16(b, p + 2) << shift);
                    } else if (type == (0x8000 | RT_GROUP_ICON)) {
                        groups.Add(Slice(b, U16(b, p) << shift, U16(b, p + 2) << shift));
                    }
                }
            }
        } else if (header > 0 && header + 24 < b.Length && I32(b, header) == 0x4550) { // "PE\0\0"
            int sections = U16(b, header + 6);
            int optional = header + 24;
            // The data directories follow the optional header's fixed part (96 bytes for PE32, 112
            // for PE32+); the resource directory is the third.
            int resourceRva = I32(b, optional + (U16(b, optional) == 0x20B ? 112 : 96) + 16);
            if (resourceRva == 0) {
                return (images, groups);
            }

            // Maps an address in memory to the file offset through the section table.
            int ToOffset(int rva) {
                for (int i = 0, s = optional + U16(b, header + 20); i < sections; i++, s += 40) {
                    int va = I32(b, s + 12);
                    if (rva >= va && rva < va + Math.Max(I32(b, s + 8), I32(b, s + 16))) {
                        return rva - va + I32(b, s + 20);
                    }
                }
                throw new InvalidDataException("The resource lies outside every section.");
            }

            int root = ToOffset(resourceRva);
            // A resource directory: a 16-byte header with the named and the numbered entry counts at
            // 12 and 14, then 8-byte entries (name or id, offset from the root; the high bit of the
            // offset marks a subdirectory). The levels are type, name, language.
            IEnumerable<(int Id, int Offset)> Entries(int directory) {
                int count = U16(b, directory + 12) + U16(b, directory + 14);
                for (int i = 0, e = directory + 16; i < count; i++, e += 8) {
                    yield return (I32(b, e), root + (I32(b, e + 4) & 0x7FFFFFFF));
                }
            }

            foreach (var (type, typeDirectory) in Entries(root)) {
                if (type != RT_ICON && type != RT_GROUP_ICON) {
                    continue;
                }
                foreach (var (id, nameDirectory) in Entries(typeDirectory)) {
                    // The first language's data entry holds the data's address and size.
                    var dataEntry = Entries(nameDirectory).First().Offset;
                    var data = Slice(b, ToOffset(I32(b, dataEntry)), I32(b, dataEntry + 4));
                    if (type == RT_ICON) {
                        images[id] = data;
                    } else {
                        groups.Add(data);
                    }
                }
            }
        }
        return (images, groups);
    }

    private static int U16(byte[] bytes, int offset) => BitConverter.ToUInt16(bytes, offset);

    private static int I32(byte[] bytes, int offset) => BitConverter.ToInt32(bytes, offset);

    private static byte[] Slice(byte[] bytes, int offset, int length) {
        var slice = new byte[length];
        Array.Copy(bytes, offset, slice, 0, length);
        return slice;
    }
}
