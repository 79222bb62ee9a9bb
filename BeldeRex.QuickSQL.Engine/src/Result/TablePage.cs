/*
 * Pairs one result table with the grid that shows it as a document page that cannot be closed.
 * Activating the page shows the grid and brings it to the front, and deactivating it hides the
 * grid. Disposing the page releases both the grid and the table.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BeldeRex.Controls.Interfaces;
using BeldeRex.MLI;

namespace BeldeRex.QuickSQL.Engine.Result;


public class TablePage : IControlDocument, IDisposable, ILanguagesObject
{
    public TablePage(int tableIndex, DataTable table, DataGridView control)
    {
        IconImage = Properties.Resources.table;
        TableIndex = tableIndex;
        Table = table;
        Control = control;
    }

    #region Properties

    public Image IconImage { get; }
    /// <summary>
    /// Pages are numbered from one, so table index 0 shows the "res" text followed by 1.
    /// LanguagesObject must be set before Title is read.
    /// </summary>
    public string Title => $"{LanguagesObject["res", false]} {TableIndex+1}";
    public string FileName { get; }
    public Languages LanguagesObject { get; set; }
    public bool IsDisposed { get; private set; }
    public int TableIndex { get; }
    public DataTable Table { get; }
    public DataGridView Control { get; }
    public bool AllowClosing => false;

    #endregion

    #region Methods

    /// <inheritdoc />
    public void Activated()
    {
        Control.Show();
        Control.BringToFront();
    }
    /// <inheritdoc />
    public void Deactivated() => Control.Hide();
    
    public void Dispose()
    {
        Control.Dispose();
        Table.Dispose();
        IsDisposed = true;
    }
    #endregion
}
