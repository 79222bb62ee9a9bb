using BeldeRex.Controls.Interfaces;
using BeldeRex.QuickSQL.Engine.UI.Designer;
using System.ComponentModel;
using System.Windows.Forms;

namespace BeldeRex.QuickSQL.Engine.UI;

/// <summary>
/// The panel that is used in the <see cref="ClosableContainer"/>
/// </summary>
[ToolboxItem(false)]
[Designer(typeof(ClosableContainerPanelDesigner))]
public sealed class ClosableContainerPanel : Panel, ISubControl
{
    /// <summary>
    /// Create a new instance of the <see cref="ClosableContainerPanel"/>
    /// </summary>
    public ClosableContainerPanel()
    {
        // The panel always fills its parent; the ClosableContainer's top padding keeps it below
        // the title bar.
        Dock = DockStyle.Fill;
    }
    /// <inheritdoc/>
    protected override void OnDockChanged(EventArgs e)
    {
        base.OnDockChanged(e);
        if (Dock != DockStyle.Fill)
        {
            // Any other Dock value is reset to Fill, so neither the designer nor code can undock
            // the panel.
            Dock = DockStyle.Fill;
        }
    }
}
