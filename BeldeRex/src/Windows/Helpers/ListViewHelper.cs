/*
 * Copies a ListView into a DataTable of text columns, leaving out columns whose names are listed
 * in skipColumns; the table takes the ListView's name unless another name is given.
 */
using System.Data;

namespace BeldeRex.Windows.Helpers;

public static class ListViewHelper {
    public static DataTable ToDataTable(this ListView listView, string name = "", params string[] skipColumns) {
        var table = new DataTable() {
            TableName = string.IsNullOrWhiteSpace(name) ? listView.Name : name
        };

        // Add columns
        foreach (var column in listView.Columns.OfType<ColumnHeader>()) {
            if (!skipColumns.Contains(column.Name)) {
                table.Columns.Add(new DataColumn(column.Name));
            }
        }

        // Add rows
        foreach (var item in listView.Items.OfType<ListViewItem>()) {
            var dataRow = table.NewRow();
            // columnIndex advances only for kept columns, so with columns A, B and C and B
            // skipped, sub-items 1, 2 and 3 fill the row as 1 and 3.
            var columnIndex = 0;
            for (int i = 0; i < item.SubItems.Count; i++) {
                if (!skipColumns.Contains(listView.Columns[i].Name)) {
                    dataRow[columnIndex++] = item.SubItems[i].Text;
                }
            }
            table.Rows.Add(dataRow);
        }

        return table;
    }
}
