/*
 * Reports a document's move from OldIndex to NewIndex; it derives from plain EventArgs, so unlike
 * DocumentEventArgs handlers cannot cancel it.
 */
using BeldeRex.Controls.Interfaces;
using System;

namespace BeldeRex.Events 
{
    public class DocumentMovedEventArgs : EventArgs
    {
        public DocumentMovedEventArgs(IControlDocument document, int newIndex, int oldIndex)
        {
            Document = document;
            NewIndex = newIndex;
            OldIndex = oldIndex;
        }

        public IControlDocument Document { get; }

        public int NewIndex { get; }

        public int OldIndex { get;  }
    }
}
