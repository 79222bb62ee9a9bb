namespace BeldeRex.Controls {
    /// <summary>
    /// an enum for the SplitStyle of the GraphicsCommandButton
    /// </summary>
    public enum CommandButtonStyle {

        /// <summary>
        /// the GraphicsCommandButton shows the DropDownImage if there are any items in the DropDownMenu
        /// </summary>
        Automatic = 0,
        /// <summary>
        /// the GraphicsCommandButton shows no DropDownImage
        /// </summary>
        CommandButton = 1,
        /// <summary>
        /// the GraphicsCommadButton always shows the DropDownImage
        /// </summary>
        RegularButton = 2
    }
}
