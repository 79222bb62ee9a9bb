/*
 * Lets the Windows Forms designer treat the inner panel of a ClosableContainer as its own design
 * surface, so controls can be dropped into it.
 */
using System.ComponentModel;
using System.Windows.Forms.Design;

namespace BeldeRex.QuickSQL.Engine.UI.Designer
{
    /// <summary>
    /// A designer for <see cref="ClosableContainer"/>
    /// </summary>
    public class ClosableContainerDesigner : ParentControlDesigner
    {
        /// <inheritdoc />
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            // Other controls get only the base designer's behavior.
            if (Control is ClosableContainer control)
            {
                EnableDesignMode(control.PanelContainer, "PanelContainer");
            }
        }
    }
}
