// Stand-in for the FastColoredTextBox editor control (not available here): a plain multi-line
// TextBox with only the members that UCSqlTextBox.cs (FastSyntaxHighlight) calls; no colouring.
namespace FastColoredTextBoxNS;

/// <summary>
/// A multi-line text editor control.
/// </summary>
public class FastColoredTextBox : TextBox
{
    /// <summary>
    /// Instance: an empty multi-line editor.
    /// </summary>
    public FastColoredTextBox()
    {
        Multiline = true;
        AcceptsTab = true;
        WordWrap = false;
        ScrollBars = ScrollBars.Both;
    }
    /// <summary>
    /// Fires when the text has changed.
    /// </summary>
    public new event EventHandler<TextChangedEventArgs> TextChanged;
    /// <summary>
    /// Returns true if the last edit can be undone.
    /// </summary>
    public bool UndoEnabled => CanUndo;
    /// <summary>
    /// Selects the given range of text.
    /// </summary>
    public Range Selection
    {
        set => Select(Math.Min(value.Start, value.End), Math.Abs(value.End - value.Start));
    }
    /// <inheritdoc/>
    protected override void OnTextChanged(EventArgs e)
    {
        base.OnTextChanged(e);
        TextChanged?.Invoke(this, new TextChangedEventArgs());
    }
    /// <summary>
    /// The index in <see cref="Control.Text"/> of a character position on a line (both from 0),
    /// kept within the line and the text.
    /// </summary>
    internal int IndexOf(int iChar, int iLine)
    {
        string text = Text;
        int start = 0;
        for (int line = 0; line < iLine; line++)
        {
            int next = text.IndexOf('\n', start);
            if (next < 0)
                return text.Length;
            start = next + 1;
        }
        int end = text.IndexOf('\n', start);
        if (end < 0)
            end = text.Length;
        else if (end > start && text[end - 1] == '\r')
            end--;
        return start + Math.Max(0, Math.Min(iChar, end - start));
    }
}

/// <summary>
/// The data of <see cref="FastColoredTextBox.TextChanged"/>.
/// </summary>
public class TextChangedEventArgs : EventArgs
{
}

/// <summary>
/// A span of text in a <see cref="FastColoredTextBox"/>, from a start to an end position.
/// </summary>
public class Range
{
    internal readonly int Start, End;
    /// <summary>
    /// Instance: the span from character <paramref name="iStartChar"/> of line <paramref name="iStartLine"/>
    /// to character <paramref name="iEndChar"/> of line <paramref name="iEndLine"/> (all from 0).
    /// </summary>
    public Range(FastColoredTextBox tb, int iStartChar, int iStartLine, int iEndChar, int iEndLine)
    {
        Start = tb.IndexOf(iStartChar, iStartLine);
        End = tb.IndexOf(iEndChar, iEndLine);
    }
}
