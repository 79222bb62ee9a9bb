/*
 * Extends the WinForms ListView with double-buffered painting, a theme applied through Win32API
 * once the window handle exists, and a helper that fits column widths.
 */
using System.Windows.Forms;
using System.Drawing;
using BeldeRex.Windows.Tools;

namespace BeldeRex.Controls
{
    [ToolboxBitmap(typeof(ListView), "Images.ListView.png")]
    public sealed class ListView : System.Windows.Forms.ListView
    {
        public ListView()
            : base()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            // EnableNotifyMessage is what causes OnNotifyMessage to be called for this control's
            // window messages.
            SetStyle(ControlStyles.EnableNotifyMessage, true);
        }

        public void AutoResizeColumnHeaders()
        {
            foreach (ColumnHeader header in this.Columns)
            {
                header.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
                int colWidth = header.Width;
                header.AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
                // Each column ends at the wider of its content and header widths: content 80 with
                // header 50 gives 80, while content 30 with header 50 gives 50.
                if (colWidth > header.Width)
                    header.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
            }
        }

        protected override void CreateHandle()
        {
            base.CreateHandle();
            // Runs after base.CreateHandle because Handle must exist first; a recreated handle
            // passes through here again.
            Win32API.SetExplorerTheme(this.Handle);
        }

        protected override void OnNotifyMessage(Message m)
        {
            //Filter out the WM_ERASEBKGND message
            if (m.Msg != 0x14)
            {
                base.OnNotifyMessage(m);
            }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
        }
    }
}
