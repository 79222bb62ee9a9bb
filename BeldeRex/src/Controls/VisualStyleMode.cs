namespace BeldeRex.Controls
{
    /// <summary>
    /// Three settings for when visual styles apply: never (Classic), automatically, always (Custom).
    /// </summary>
    public enum VisualStyleMode
    {
        Classic,
        Automatic,
        Custom,
    }
}
