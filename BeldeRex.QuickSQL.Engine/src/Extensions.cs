/*
 * Extension helpers for the query window. One copies a result table into a table that is ready to
 * display. One builds and shows the SQL context menu for a table node in the server tree. One
 * strips out characters that a file name can't hold.
 */
using BeldeRex.QuickSQL.Shared.Connection;
using System.Data;

namespace BeldeRex.QuickSQL.Engine;
/// <summary>
/// Custom extension helper methods
/// </summary>
internal static class Extensions
{
    private static readonly Type boolType = typeof(bool);
    private static readonly Type byteArrayType = typeof(byte[]);

    /// <summary>
    /// Maps a column type for the display copy: byte[] becomes string and bool becomes int; every
    /// other type stays as it is.
    /// </summary>
    private static Type GetNewDataType(Type originalType)
    {
        if (originalType == byteArrayType)
        {
            return typeof(string);
        }
        if (originalType == boolType)
        {
            return typeof(int);
        }
        return originalType;
    }

    public static DataTable PrepareDataTable(this DataTable table)
    {
        DataTable newTable = new DataTable(table.TableName);

        // Only each column's name and mapped type carry over to the new table.
        newTable.Columns.AddRange(table.Columns.Cast<DataColumn>().Select(n => new DataColumn(n.ColumnName, GetNewDataType(n.DataType))).ToArray());
        foreach (DataRow row in table.Rows)
        {
            var newRow = newTable.NewRow();

            for (int i = 0; i < table.Columns.Count; i++)
            {
                object data = row[i];
                var type = table.Columns[i].DataType;
                if (type == byteArrayType)
                {
                    if (data is not DBNull)
                    {
                        // Each byte becomes two upper-case hex digits, e.g. {0x0A, 0xFF} gives
                        // "0AFF"; DBNull is kept as it is.
                        data = string.Concat(((byte[])data).Select(b => $"{b:X2}"));
                    }
                }
                else if (type == boolType)
                {
                    // True gives "1" and false gives "0", which are stored into the int column;
                    // DBNull is kept.
                    data = data is DBNull ? data : Convert.ToInt32((bool)data).ToString();

                }
                newRow[i] = data;
            }
            newTable.Rows.Add(newRow);
        }

        return newTable;
    }

    public static void ShowTablesContextMenu(this TreeNode node, Point location, Image sqlIcon, Image sqlExcIcon, DatabaseConnectBase connection, Action<string> setQuery, Action<string, string> executeQuery)
    {
        node.TreeView.SelectedNode = node;

        ContextMenuStrip menu = new ContextMenuStrip();
        menu.Items.Add($"SELECT * FROM", sqlIcon, (s, e2) =>
        {
            setQuery(connection.GetSelectFromTableSql(node.Text));
        });
        // Nodes under a parent tagged "VWTAG" get only SELECT and DESCRIBE; all other nodes also
        // get UPDATE, DELETE and INSERT.
        if ((string?)node.Parent.Tag != "VWTAG")
        {
            menu.Items.Add($"UPDATE", sqlIcon, (s, e2) =>
            {
                setQuery(connection.GetUpdateTableSql(node.Text));
            });
            menu.Items.Add($"DELETE FROM", sqlIcon, (s, e2) =>
            {
                setQuery(connection.GetDeleteFromTableSql(node.Text));
            });
            menu.Items.Add($"INSERT INTO", sqlIcon, (s, e2) =>
            {
                setQuery(connection.GetInsertIntoTableSql(node.Text));
            });
        }
        menu.Items.Add(new ToolStripSeparator());
        menu.Items.Add($"DESCRIBE", sqlExcIcon, (s, e2) =>
        {
            // DescribeSql is a format string whose {0} takes the node text; for a table "Orders"
            // the query is named describe_Orders.sql.
            executeQuery(string.Format(connection.DescribeSql, node.Text), "describe_" + node.Text + ".sql");
        });
        // The menu goes once it has closed and a clicked item's handler has run.
        menu.Closed += (s, e) => node.TreeView.BeginInvoke(new Action(menu.Dispose));
        menu.Show(node.TreeView, location);
    }

    /// <summary>
    /// Strips out invalid filename characters
    /// </summary>
    /// <param name="filename"></param>
    /// <returns></returns>
    public static string GetSafeFilename(string filename)
    {
        // Splitting at each invalid character and joining the pieces removes those characters,
        // e.g. "a/b" gives "ab".
        return string.Concat(filename.Split(Path.GetInvalidFileNameChars()));
    }
}
