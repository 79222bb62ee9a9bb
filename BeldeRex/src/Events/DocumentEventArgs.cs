/*
 * Carries a document and its index to handlers of a cancellable document event, and can carry the
 * mouse state of the action that raised it; a handler sets Cancel to stop that action.
 */
using BeldeRex.Controls.Interfaces;
using System.ComponentModel;
using System.Windows.Forms;

namespace BeldeRex.Events 
{
    public class DocumentEventArgs : CancelEventArgs
    {
        public DocumentEventArgs(IControlDocument document, int documentIndex) : base()
        {
            Document = document;
            DocumentIndex = documentIndex;
            Cancel = false;
        }

        /// <summary>
        /// Chains to the first constructor, so Cancel also starts false here.
        /// </summary>
        public DocumentEventArgs(IControlDocument document, MouseEventArgs mouseEventArgs, int documentIndex) : this(document, documentIndex)
        {
            MouseEventArgs = mouseEventArgs;
        }

        public IControlDocument Document { get; }

        public int DocumentIndex { get; }

        public MouseEventArgs? MouseEventArgs { get; }
    }
}
