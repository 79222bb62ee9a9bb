using System;
using System.Drawing;
namespace BeldeRex.Controls.Interfaces
{
    /// <summary>
    /// Document interface for use with DocumentControl.
    /// </summary>
    public interface IControlDocument: IDisposable
    {
        /// <summary>
        /// Returns a small icon that represents the document
        /// </summary>
        Image IconImage { get; }
        /// <summary>
        /// the title (label) shown on the tab
        /// </summary>
        string Title { get; }
        /// <summary>
        /// the tooltip shown on the tab.
        /// </summary>
        string FileName { get; }
        /// <summary>
        /// A value indicating whether the document may be closed.
        /// </summary>
        bool AllowClosing { get; }
        /// <summary>
        /// Tell the Document, that it has been activated as the current document. if using settoolbar, it takes the toolbar of this document
        /// </summary>
        void Activated();
        /// <summary>
        /// Tell the document, that it has been deactivated. 
        /// </summary>
        void Deactivated();
    }
}
