namespace BeldeRex
{
    /// <summary>
    /// The one-image styles cut a single picture into square pieces, so the picture's length along
    /// the stated direction should be a whole multiple of its other side.
    /// </summary>
    public enum SpriteStyle
    {
        /// <summary>
        /// there are multiple images and they are next to each other in horizontal order
        /// </summary>
        Horizontal,
        /// <summary>
        /// there are multiple images and they are next to each other in vertical order
        /// </summary>
        Vertical,
        /// <summary>
        /// there is one image and it's divided into multiple square images next to each other in horizontal order
        /// </summary>
        SingleHorizontal,
        /// <summary>
        /// there is one image and it's divided into multiple square images next to each other in vertical order
        /// </summary>
        SingleVertical,
        /// <summary>
        /// one image divided like <see cref="SingleHorizontal"/>, whose frames play forward to the last and then backward to the first
        /// </summary>
        BackAndForth,
    }
}
