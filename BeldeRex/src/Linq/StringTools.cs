using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace BeldeRex.Linq;

public static class StringTools
{
    /// <summary>
    /// Reads a point written as "{X=1,Y=2}" or "1,2". Text that is no point throws when
    /// <paramref name="strict"/>, otherwise gives <see cref="Point.Empty"/>.
    /// </summary>
    public static Point ConvertStringToPoint(string value, bool strict)
    {
        Match match = Regex.Match(value ?? string.Empty, @"^\s*\{?\s*(X=)?\s*(?<x>-?\d+)\s*[,;]\s*(Y=)?\s*(?<y>-?\d+)\s*\}?\s*$", RegexOptions.IgnoreCase);
        if (match.Success)
            return new Point(int.Parse(match.Groups["x"].Value), int.Parse(match.Groups["y"].Value));
        if (strict)
            throw new FormatException($"'{value}' is not a point.");
        return Point.Empty;
    }

    /// <summary>
    /// A reader over the UTF-8 bytes of the text.
    /// </summary>
    public static StreamReader ToStreamReader(this string value) => new(new MemoryStream(Encoding.UTF8.GetBytes(value)), Encoding.UTF8);
}
