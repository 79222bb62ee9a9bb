using System.Drawing.Drawing2D;
using BeldeRex.Windows.Imaging;

namespace BeldeRex.Controls;

/// <summary>
/// A button of a <see cref="ButtonBar"/>: a text with an optional image, and optionally a control
/// that the bar brings to the front when the button is activated.
/// </summary>
public sealed class BarButton
{
	private readonly System.Drawing.Image image;

	public BarButton(string text, System.Drawing.Image image, System.Windows.Forms.Control connectedControl)
	{
		Text = text;
		// A text starting with "%" names its language key, as FrmSettings' "%gen".
		if (text?.StartsWith("%") == true)
			languageValue = text.Substring(1);
		this.image = image;
		ConnectedControl = connectedControl;
	}

	/// <summary>
	/// Raised each time the button is activated.
	/// </summary>
	public event System.EventHandler ButtonActivated;

	/// <summary>
	/// The language key of the button; when it is set, <see cref="ButtonBar.SetLanguage"/> replaces
	/// <see cref="Text"/> with its translation.
	/// </summary>
	public string languageValue;

	public string Text { get; set; }

	public System.Windows.Forms.Control ConnectedControl { get; }

	public System.Drawing.Point Location { get; set; }

	public System.Drawing.Size Size { get; set; }

	public System.Drawing.Font Font { get; set; }

	/// <summary>
	/// The area of the button in the coordinates of its <see cref="ButtonBar"/>.
	/// </summary>
	public System.Drawing.Rectangle Bounds => new(Location, Size);

	/// <summary>
	/// Whether this is the active (selected) button.
	/// </summary>
	public bool IsSelected { get; private set; }

	/// <summary>
	/// Selects the button and raises <see cref="ButtonActivated"/>.
	/// </summary>
	public void ActivateButton()
	{
		IsSelected = true;
		ButtonActivated?.Invoke(this, System.EventArgs.Empty);
	}

	/// <summary>
	/// Clears the selection of the button.
	/// </summary>
	public void DeactivateButton() => IsSelected = false;

	/// <summary>
	/// Paints the button in its bounds. The selected button gets a horizontal gradient from the
	/// border colour at its edges to the centre colour in its middle; a hovered button that is not
	/// selected gets the centre colour at half strength; the focused one a dotted frame in the focus
	/// colour. The image (scaled down to fit the height when larger) sits at the left, the text after it.
	/// </summary>
	public void PaintButton(System.Drawing.Graphics g, ButtonState state, System.Drawing.Color centerColor, System.Drawing.Color borderGradientColor, System.Drawing.Color focusColor, System.Drawing.Color textColor)
	{
		var bounds = Bounds;

		if (IsSelected)
		{
			using var brush = new LinearGradientBrush(bounds, borderGradientColor, centerColor, LinearGradientMode.Horizontal);
			brush.SetBlendTriangularShape(0.5f);
			g.FillRectangle(brush, bounds);
		}
		else if ((state & ButtonState.MouseHover) != 0)
		{
			using var brush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(centerColor.A / 2, centerColor));
			g.FillRectangle(brush, bounds);
		}

		int x = bounds.X + 6;
		if (image != null)
		{
			int max = bounds.Height - 8;
			var size = image.Width > max || image.Height > max ? image.GetScaleSize(new System.Drawing.Size(max, max)) : image.Size;
			g.DrawImage(image, new System.Drawing.Rectangle(x, bounds.Y + (bounds.Height - size.Height) / 2, size.Width, size.Height));
			x += size.Width + 6;
		}

		var textBounds = System.Drawing.Rectangle.FromLTRB(x, bounds.Top, bounds.Right - 4, bounds.Bottom);
		System.Windows.Forms.TextRenderer.DrawText(g, Text, Font, textBounds, textColor,
			System.Windows.Forms.TextFormatFlags.Left | System.Windows.Forms.TextFormatFlags.SingleLine | System.Windows.Forms.TextFormatFlags.VerticalCenter | System.Windows.Forms.TextFormatFlags.EndEllipsis | System.Windows.Forms.TextFormatFlags.NoPrefix);

		if ((state & ButtonState.Focused) != 0)
		{
			using var pen = new System.Drawing.Pen(focusColor) { DashStyle = DashStyle.Dot };
			g.DrawRectangle(pen, System.Drawing.Rectangle.Inflate(bounds, -3, -3));
		}
	}
}
