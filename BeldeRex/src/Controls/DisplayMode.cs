namespace BeldeRex.Controls
{
    /// <summary>
    /// Defines the appearance of any <see cref="BaseButtonControl"/> 
    /// based controls.
    /// </summary>
    public enum DisplayMode
    {
        /// <summary>
        /// displays image only if available, otherwise displays only text.
        /// </summary>
        Automatic,
        /// <summary>
        /// displays text only. disregards any image.
        /// </summary>
        TextOnly,
        /// <summary>
        /// displays image only. dispregards any text. 
        /// it can be used for image sprite controls (multiple singular images in one single bigger image).
        /// </summary>
        ImageOnly,
        /// <summary>
        /// displays both image and text (if available, otherwise shows what is available).
        /// </summary>
        ImageAndText,
    }
}
