/*
 * Design-time support for DocumentControl: a new instance is docked to the top, the designer may
 * move it but not resize it, and Text, Documents and the background-image properties are hidden,
 * along with their change events.
 */
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace BeldeRex.Controls.Designer {
    public  class DocumentControlDesigner : ControlDesigner {
        public override void Initialize(IComponent component) {
            base.Initialize(component);
            if (component is DocumentControl documentControl) {
                documentControl.Dock = DockStyle.Top;
            }
        }
        public override SelectionRules SelectionRules {
            get {
                // Only Moveable is returned, with no sizing flags, so the designer shows no resize
                // handles.
                return SelectionRules.Moveable;
            }
        }

        protected override void PreFilterProperties(IDictionary properties) {
            properties.Remove("Text");
            // Documents is removed as well, so the document list cannot be edited in the property
            // grid.
            properties.Remove("Documents");
            properties.Remove("BackgroundImage");
            properties.Remove("BackgroundImageLayout");
            base.PreFilterProperties(properties);
        }
        protected override void PreFilterEvents(IDictionary events) {
            events.Remove("BackgroundImageChanged");
            events.Remove("BackgroundImageLayoutChanged");
            base.PreFilterEvents(events);
        }


    }
}
