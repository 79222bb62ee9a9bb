/*
 * Designs the panel inside a ClosableContainer so that it cannot be moved or resized on its own,
 * and hides its dock, color and text properties from the designer.
 */
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms.Design;

namespace BeldeRex.QuickSQL.Engine.UI.Designer
{
    /// <summary>
    /// A designer for <see cref="ClosableContainerPanel"/>
    /// </summary>
    public class ClosableContainerPanelDesigner : ScrollableControlDesigner
    {
        /// <inheritdoc />
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
        }

        /// <inheritdoc />
        public override SelectionRules SelectionRules
        {
            // Locked means the designer shows no move or resize handles for the panel.
            get
            {
                // Locked in place
                return SelectionRules.Locked;
            }
        }

        /// <inheritdoc />
        protected override void PreFilterProperties(IDictionary properties)
        {
            // Removing these keys hides the properties from the designer's property grid for the
            // panel.
            properties.Remove("Dock");
            properties.Remove("BackColor");
            properties.Remove("ForeColor");
            properties.Remove("Text");
            base.PreFilterProperties(properties);
        }
    }
}
