namespace BeldeRex.QuickSQL.Shared.Connection
{
    /// <summary>
    /// Specifies the type of a table used to exclude or include in a <see cref="System.Collections.Generic.Dictionary{TKey,TValue}"/>.
    /// </summary>
    public enum TableType
    {
        /// <summary>
        /// Specifies a base table.
        /// </summary>
        BaseTable,
        /// <summary>
        /// Specifies a virtual view.
        /// </summary>
        View,
    }
}
