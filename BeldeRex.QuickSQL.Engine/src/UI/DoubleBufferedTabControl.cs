/*
 * A tab control that renders itself into an off-screen bitmap and then copies that bitmap to the
 * screen in one draw. The bitmap is kept at the same size as the control.
 */
using System.Windows.Forms;

namespace BeldeRex.QuickSQL.Engine.UI;
/// <summary>
/// A <see cref="TabControl"/> that paints through a buffer
/// </summary>
public class DoubleBufferedTabControl : TabControl
{
    /// <summary>
    /// Create a new instance of the <see cref="DoubleBufferedTabControl"/> class
    /// </summary>
    public DoubleBufferedTabControl()
    {
        SetStyle(ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
    }
    private System.Drawing.Bitmap buffer;

    /// <inheritdoc/>
    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
        // A zero width or height can't make a bitmap, so in that case the old bitmap is kept.
        if (Width > 0 && Height > 0)
        {
            buffer?.Dispose();
            buffer = new System.Drawing.Bitmap(Width, Height);
        }
    }
    /// <inheritdoc/>
    protected override void OnPaint(PaintEventArgs pevent)
    {

        // UserPaint is off while the base control draws into the buffer and is turned back on
        // afterwards, so later paints still come to this method.
        SetStyle(ControlStyles.UserPaint, false);
        base.OnPaint(pevent);
        var cr = pevent.ClipRectangle;
        var g = System.Drawing.Graphics.FromImage(buffer);
        g.Clear(DefaultBackColor);
        if (cr.Width > 0 && cr.Height > 0)
        {
            // Draws the full width of the control but only as many rows as the clip rectangle is
            // high.
            base.DrawToBitmap(buffer, new System.Drawing.Rectangle(0, 0, Width, cr.Height));
        }
        pevent.Graphics.DrawImageUnscaled(buffer, 0, 0);
        SetStyle(ControlStyles.UserPaint, true);
    }
}
