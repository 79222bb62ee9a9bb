namespace BeldeRex.Controls
{
    /// <summary>
    /// Defines any extra alignment of the image on the button.
    /// </summary>
    public enum ImageAlign
    {
        /// <summary>
        /// aligns the image to the left of the button according to a padding value.
        /// </summary>
        Left = -1,
        /// <summary>
        /// does not align the image. the image is printed as is without any adjustments.
        /// </summary>
        None = 0,
        /// <summary>
        /// centres the image(s) in the control.
        /// </summary>
        Center = 1,
    }
}
