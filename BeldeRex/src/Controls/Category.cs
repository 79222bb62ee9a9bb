namespace BeldeRex.Controls {
    /// <summary>
    /// The property grid categories used by the controls, written as
    /// <c>[Category(nameof(Category.Behavior))]</c>.
    /// </summary>
    public enum Category {
        Appearance,
        Behavior,
        Data,
    }
}
