/*
 * Regex extensions that rewrite only the captures of one group inside each match, leaving the rest
 * of the match and the input as they were, plus a way to list a match's groups.
 */
using System.Text.RegularExpressions;

namespace BeldeRex.Tools;

public static class RegexExtensions
{
    public static string ReplaceGroup(this Regex regex, string input, string groupName, Func<string, string> replacementFunc)
    {
        return regex.Replace(input, match => ReplaceGroup(replacementFunc, match, match.Groups[groupName]));
    }

    public static string ReplaceGroup(this Regex regex, string input, int groupNumber, Func<string, string> replacementFunc)
    {
        return regex.Replace(input, match => ReplaceGroup(replacementFunc, match, match.Groups[groupNumber]));
    }

    /// <summary>
    /// The string is returned from a match evaluator, so it is inserted as is, without $
    /// substitutions.
    /// </summary>
    public static string ReplaceGroup(this Regex regex, string input, string groupName, string replacement)
        => regex.ReplaceGroup(input, groupName, _ => replacement);


    public static string ReplaceGroup(this Regex regex, string input, int groupNumber, string replacement)
        => regex.ReplaceGroup(input, groupNumber, _ => replacement);

    /// <summary>
    /// Copies the match text between the group's captures and swaps each capture. For pattern
    /// a(\d)+ on "xa12y" with d =&gt; "#", the match "a12" starts at 1; captures at 2 and 3 leave
    /// gaps "a" and "", so the match becomes "a##" and the input "xa##y". A group with no captures
    /// leaves the match unchanged.
    /// </summary>
    private static string ReplaceGroup(Func<string, string> replacementFunc, Match m, Group group)
    {
        var sb = new System.Text.StringBuilder();
        var previousCaptureEnd = 0;
        var gapLength = 0;
        foreach (Capture capture in group.Captures.OfType<Capture>())
        {
            var endCaptureIndex = (capture.Index + capture.Length) - m.Index;
            gapLength = capture.Index - m.Index - previousCaptureEnd;
            sb.Append(m.Value.Substring(previousCaptureEnd, gapLength));
            sb.Append(replacementFunc(capture.Value));
            previousCaptureEnd = endCaptureIndex;
        }
        sb.Append(m.Value.Substring(previousCaptureEnd));
        return sb.ToString();
    }

    public static IEnumerable<Group> GetGroups(this Match match, bool skipFirstGroup = false)
    {
        foreach (Group group in match.Groups.OfType<Group>())
        {
            // Group "0" is the whole match, so skipping it leaves only the pattern's own groups.
            if (skipFirstGroup && group.Name == "0")
            {
                continue;
            }
            yield return group;
        }
    }
}
