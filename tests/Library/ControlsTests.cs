/*
 * UI tests for SelectionControl and DocumentControl. Each runs inside Ui.Run in the Windows
 * collection, and nothing is placed on a visible form.
 */
using System.Data;
using BeldeRex.Controls;
using BeldeRex.QuickSQL.Engine.Result;
using Xunit;

namespace BeldeRex.QuickSQL.Tests.Library;

[Collection(WindowsCollection.Name)]
public class ControlsTests
{
    [Fact]
    public void SelectionControlPrepareRefusesToDropKeyedItems() => Ui.Run(() =>
    {
        using var control = new SelectionControl();
        control.AddItem(1, "one");

        // The item is keyed by an int, so Prepare for Uri would have to drop it; it throws
        // instead, and the item stays.
        Assert.Throws<InvalidOperationException>(() => control.Prepare<Uri>(u => u.Host));
        Assert.Single(control.Items);
    });

    [Fact]
    public void SwitchingResultTablesHidesTheTableLeft() => Ui.Run(() =>
    {
        using var control = new DocumentControl();
        DataGridView[] grids = [new(), new()];
        for (int i = 0; i < grids.Length; i++)
            control.AddDocument(new TablePage(i, new DataTable(), grids[i]));
        // Index 0 is set first so that switching to 1 has a table to leave.
        control.ActiveButtonIndex = 0;

        control.ActiveButtonIndex = 1;
        Assert.Equal([false, true], grids.Select(g => g.Visible));
        control.ActiveButtonIndex = 0;
        Assert.Equal([true, false], grids.Select(g => g.Visible));
    });

    [Fact]
    public void DocumentTabsPaintOutsideAForm() => Ui.Run(() =>
    {
        // The control is never put on a form. The test passes when painting into a bitmap throws
        // nothing.
        using var control = new DocumentControl { Width = 400 };
        control.AddDocument(new SqlQueryResult("select 1", "q.sql"), true);
        control.AddDocument(new SqlQueryResult("select 2", "r.sql"));
        // The bitmap takes the control's own size, so its height is whatever the control chose.
        using var bitmap = new Bitmap(control.Width, control.Height);

        control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, bitmap.Size));
    });
}
