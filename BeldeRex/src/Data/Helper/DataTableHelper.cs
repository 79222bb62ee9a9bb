using System.Data;

namespace BeldeRex.Data.Helper;
/// <summary>
/// Contains methods and extensions for the <see cref="DataTable"/> class.
/// </summary>
public static class DataTableHelper
{
	/// <summary>
	/// Adds a number of new columns to the <paramref name="table"/>.
	/// </summary>
	/// <param name="table"></param>
	/// <param name="count"></param>
	public static void AddColumns(this DataTable table, int count)
	{
		// Unnamed columns get generated names from DataColumnCollection; a count of zero or less
		// adds nothing.
		for (int i = 0; i < count; i++)
			table.Columns.Add();
	}
	/// <summary>
	/// Adds new columns with the given names to the table
	/// </summary>
	/// <param name="table"></param>
	/// <param name="columns"></param>
	public static void AddColumns(this DataTable table, params string[] columns)
	{
		// Duplicate names make DataColumnCollection.Add throw partway through, leaving earlier
		// columns added.
		foreach (string col in columns)
			table.Columns.Add(new DataColumn(col));
	}
}
/// <summary>
/// Contains standard methods and extensions for <see cref="ITable"/> object and its extended classes.
/// </summary>
public static class ITableHelper
{
	/// <summary>
	/// Counts the number of columns in a table that match any of the specified column names.
	/// </summary>
	/// <param name="table">The table object to query the columns of.</param>
	/// <param name="columnNames">Possible column names.</param>
	/// <returns>The number of columns that match.</returns>
	public static int CountColumnsWithNames(this ITable table, params string[] columnNames) => CountColumnsWithNames(table, columnNames.AsEnumerable());
	/// <summary>
	/// Counts the number of columns in a table that match any of the specified column names.
	/// </summary>
	/// <param name="table">The table object to query the columns of.</param>
	/// <param name="columnNames">Possible column names.</param>
	/// <returns>The number of columns that match.</returns>
	/// <remarks>Specify multiple column names so that the method works across different <see cref="ITable"/> object result sets.</remarks>
	public static int CountColumnsWithNames(this ITable table, IEnumerable<string> columnNames) => columnNames.Intersect(table.GetColumnNames()).Count();
	/// <summary>
	/// Searches for the first column that matches any of the specified column names.
	/// </summary>
	/// <param name="table">The table object to query the columns of.</param>
	/// <param name="columnNames">Possible column names.</param>
	/// <returns>The first column that matches any of the provided column names.</returns>
	/// <exception cref="ArgumentException">Thrown when multiple columns match any of the provided column names.</exception>
	public static DataColumn GetSingleColumnWithName(this ITable table, params string[] columnNames) => GetSingleColumnWithName(table, columnNames.AsEnumerable());
	/// <summary>
	/// Searches for the first column that matches any of the specified column names.
	/// </summary>
	/// <param name="table">The table object to query the columns of.</param>
	/// <param name="columnNames">Possible column names.</param>
	/// <returns>The first column that matches any of the provided column names.</returns>
	/// <exception cref="ArgumentException">Thrown when multiple columns match any of the provided column names.</exception>
	public static DataColumn GetSingleColumnWithName(this ITable table, IEnumerable<string> columnNames)
	{
		// Several matching aliases are rejected before the lookup, since Single would otherwise
		// throw a less clear error.
		if (CountColumnsWithNames(table, columnNames) > 1)
			throw new ArgumentException($"More than one column found with any of the specified columnNames.", nameof(ITable));

		// Single throws InvalidOperationException when no alias matches, so the later null checks
		// are reached only with a match.
		var colName = table.Table.Columns
			.OfType<DataColumn>()
			.Select(dc => dc.ColumnName)
			.Intersect(columnNames)
			.Single();

        return !string.IsNullOrWhiteSpace(colName) ? (table.Table.Columns[colName] ?? throw new Exception($"Could not find column with name {colName}.")) : throw new Exception("Could not find column");
    }
	/// <summary>
	/// Gets all the column names directly on the provided table.
	/// </summary>
	/// <param name="table">The table to query the columns of.</param>
	/// <returns>The names of all columns.</returns>
	public static IEnumerable<string> GetColumnNames(this ITable table) =>
		table.Table.Columns.OfType<DataColumn>()
		.Select(dc => dc.ColumnName);

	/// <summary>
	/// Creates a new <see cref="DataTable"/> based on a set of already contained columns from the previous <see cref="DataTable"/>.
	/// </summary>
	/// <param name="dataTable">The table to follow the format of.</param>
	/// <param name="columnNames">Columns to include in the new table.</param>
	/// <returns>A new more compact <see cref="DataTable"/>.</returns>
	public static DataTable LimitColumns(this ITable dataTable, string[] columnNames, string[] newNames)
	{
		// Names pair by position: columnNames[i] in the source is copied into newNames[i].
		if (columnNames.Length != newNames.Length)
			throw new ArgumentException(
				"Both columNames and newNames must have the same amount of parameters");

		var table = new DataTable();
		// Only the names are copied; new columns default to string type regardless of the source
		// column types.
		table.Columns.AddRange(newNames.Select(name => new DataColumn(name)).ToArray());
		foreach (DataRow row in dataTable.Table.Rows)
		{
			var newRow = table.NewRow();
			for (int i = 0; i < newNames.Length; i++)
				newRow[newNames[i]] = row[columnNames[i]];
			table.Rows.Add(newRow);
		}
		return table;
	}
	/// <summary>
	/// Creates a new <see cref="DataTable"/> based on a set of already contained columns from the previous <see cref="DataTable"/>.
	/// </summary>
	/// <param name="dataTable">The table to follow the format of.</param>
	/// <param name="columnNames">Columns to include in the new table.</param>
	/// <returns>A new more compact <see cref="DataTable"/>.</returns>
	public static DataTable LimitColumns(this ITable dataTable, params string[] columnNames) => LimitColumns(dataTable, columnNames, columnNames);
}
