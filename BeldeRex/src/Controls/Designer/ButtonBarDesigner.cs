/*
 * Design-time support for ButtonBar: a newly initialized bar is docked to the left, and the Text
 * and background-image properties are taken out of the property grid.
 */
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace BeldeRex.Controls.Designer {
    public class ButtonBarDesigner : ControlDesigner {
        public override void Initialize(IComponent component) {
            base.Initialize(component);
            // A component of any other type is initialized without being docked.
            if (component is ButtonBar bb) {
                bb.Dock = DockStyle.Left;
            }
        }
        protected override void PreFilterProperties(IDictionary properties) {
            properties.Remove("Text");
            properties.Remove("BackgroundImage");
            properties.Remove("BackgroundImageLayout");
            base.PreFilterProperties(properties);
        }

        
    }
}
