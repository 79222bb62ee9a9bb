namespace BeldeRex.Controls
{
    /// <summary>
    /// defines the location of the image compared to the text
    /// or the border of the control.
    /// </summary>
    public enum ImagePosition
    {
        /// <summary>
        /// puts image left beside text.
        /// </summary>
        LeftFromText,
        /// <summary>
        /// puts image right beside text.
        /// </summary>
        RightFromText,
        /// <summary>
        /// puts image above text.
        /// </summary>
        AboveText,
        /// <summary>
        /// puts image below the text.
        /// </summary>
        BeneathText,
        /// <summary>
        /// prints the image on the left border of the control.
        /// </summary>
        LeftControlBorder,
        /// <summary>
        /// prints the image on the right border of the control.
        /// </summary>
        RightControlBorder,
    }
}
