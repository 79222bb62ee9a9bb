namespace BeldeRex.Controls
{
    /// <summary>
    /// Three settings for when visual styles apply: never, automatically, always.
    /// </summary>
    public enum VisualStyleMode
    {
        Never,
        Automatic,
        Always,
    }
}
