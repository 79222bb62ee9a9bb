/*
 * Lets the user pick one channel (red, green, blue or alpha) of a stored ARGB color on a fixed
 * 256-pixel strip, where each x pixel equals a channel value. The four channels live in separate
 * fields: Mode chooses which one Value reads and writes, and Color reads or sets all four at once.
 * Mouse clicks and drags, the wheel and the arrow keys all go through Value, which clamps to
 * 0–255, repaints and raises UserValueChanged. Painting builds a bitmap with one vertical line per
 * value, then an optional cursor and value label below it, whose text can come from a Languages
 * object.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using BeldeRex.Windows.Tools;
using BeldeRex.Linq;
using BeldeRex.MLI;

namespace BeldeRex.Controls;

/// <summary>
/// Allow the user to set the intensity of a red, green or blue in a RGBA color.
/// </summary>
[ToolboxBitmap(typeof(ColorBar), "Images.ColorBar.png")]
[DefaultEvent(nameof(UserValueChanged))]
public sealed class ColorBar : System.Windows.Forms.Control, ILanguagesObject
{
	private Languages _lng;
	/// <summary>
	/// Event is fired when <see cref="Value"/> is changed
	/// </summary>
	[Description("Event is fired when the user changed the value.")]
	[Category("Behaviour")]
	public event EventHandler UserValueChanged;

	/// <summary>
	/// With None nothing is painted and Value returns -1.
	/// </summary>
	private ColorBarMode mode = ColorBarMode.None;
	private bool containsCursor;
	private bool showCursor = true;
	private string languageValue = "";

	[Browsable(false)]
	internal ColorDisplay Display { get; set; }

	public ColorBar()
	{
		this.SetStyle(System.Windows.Forms.ControlStyles.ResizeRedraw | System.Windows.Forms.ControlStyles.StandardClick | System.Windows.Forms.ControlStyles.Selectable | System.Windows.Forms.ControlStyles.AllPaintingInWmPaint | System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);
	}

	#region Mouse/Keyboard
	protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
	{
		base.OnMouseUp(e);

		// Because the bar is 256 pixels wide, the pointer's x is taken directly as the channel
		// value; Value clamps any x outside the bar.
		if (e.Button == MouseInfo.DefaultButton) Value = e.X;
	}

	protected override void OnMouseEnter(EventArgs e)
	{
		base.OnMouseEnter(e);

		// Taking focus on hover is what lets OnMouseWheel act, since it needs both Focused and
		// containsCursor.
		Focus();
		this.containsCursor = true;
		Invalidate();
	}

	protected override void OnMouseLeave(EventArgs e)
	{
		base.OnMouseLeave(e);

		this.containsCursor = false;
		Invalidate();
	}

	protected override void OnMouseWheel(System.Windows.Forms.MouseEventArgs e)
	{
		base.OnMouseWheel(e);

		if (Focused && this.containsCursor)
			Value += e.Delta > 0 ? 1 : -1;
	}

	protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
	{
		base.OnMouseMove(e);

		// Holding the button while moving updates the value continuously; x outside the bar during
		// a drag clamps to 0 or 255.
		if (e.Button == MouseInfo.DefaultButton) Value = e.X;
	}
	#endregion
	#region OVERRIDES
	protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
	{
		base.OnPaint(e);

		// Mode None draws nothing beyond the base paint; the bitmap is disposed right after being
		// drawn.
		if (Mode != ColorBarMode.None)
			using (var image = PrepareImage())
				e.Graphics.DrawImageUnscaled(image, System.Drawing.Point.Empty);
	}

	protected override void OnTextChanged(EventArgs e)
	{
		base.OnTextChanged(e);

		Invalidate();
	}
	#endregion
	protected override void SetBoundsCore(int x, int y, int width, int height, System.Windows.Forms.BoundsSpecified specified)
	{
		// The requested width and height are ignored: the width is always 256 (one pixel per
		// value) and the height is 24 with the cursor (a 10 px strip plus a 14 px label area) or
		// 10 without it.
		base.SetBoundsCore(x, y, 256, showCursor ? 24 : 10, specified);
	}
	#region Value Stuff
	private int _red;
	private int _blue;
	private int _green;
	private int _alpha = 255;

	[Description("Set the initial value of the selection for the selected Mode")]
	[Category("Data")]
	[DefaultValue(0)]
	public int Value
	{
		get
		{
			return Mode switch
			{
				ColorBarMode.Blue => this._blue,
				ColorBarMode.Green => this._green,
				ColorBarMode.Red => this._red,
				ColorBarMode.Alpha => this._alpha,
				_ => -1,
			};
		}
		set
		{
			// Clamping turns e.g. 300 into 255 and -5 into 0, so steps of 10 near either end stop
			// at the bound.
			if (value > 255) value = 255;
			if (value < 0) value = 0;
			// With Mode None no channel changes, yet the control still invalidates and raises the
			// event.
			switch (Mode)
			{
				case ColorBarMode.Blue:
					this._blue = value;
					break;
				case ColorBarMode.Green:
					this._green = value;
					break;
				case ColorBarMode.Red:
					this._red = value;
					break;
				case ColorBarMode.Alpha:
					this._alpha = value;
					break;
			}
			Invalidate();
			// Raised on every assignment, including programmatic ones and ones that leave the
			// value unchanged; the Color setter does not raise it.
			UserValueChanged?.Invoke(this, EventArgs.Empty);
		}
	}
	#endregion
	#region Mode
	/// <summary>
	/// Set the mode of the logic and data transmission in the mode.
	/// </summary>
	[DefaultValue(typeof(ColorBarMode), "None")]
	[Description("Set the mode of the ColorBar")]
	[Category("Appearance")]
	public ColorBarMode Mode
	{
		get { return this.mode; }
		set { this.mode = value; Invalidate(); }
	}
	#endregion
	#region Cursor
	/// <summary>
	/// Show/Hide the cursor under the control.
	/// </summary>
	[DefaultValue(true)]
	[Description("Show/Hide the cursor beneath the control")]
	[Category("Appearance")]
	public bool ShowCursor
	{
		get { return this.showCursor; }
		set { this.showCursor = value; Invalidate(); }
	}
	
	private bool autoCursorColor = true;
	
	/// <summary>
	/// Automatically changes the cursor color to the color selected.
	/// </summary>
	[DefaultValue(true)]
	[Description("Automaticly set the cursor color to match the selected color")]
	[Category("Appearance")]
	public bool AutoCursorColor
	{
		get { return this.autoCursorColor; }
		set { this.autoCursorColor = value; Invalidate(); }
	}
	#endregion

	[Browsable(false)]
	public Color Color
	{
		// Composed from the four channel fields; alpha starts at 255, so a new bar holds opaque
		// black.
		get => Color.FromArgb(this._alpha, this._red, this._green, this._blue);
		set
		{
			this._red = value.R;
			this._green = value.G;
			this._blue = value.B;
			this._alpha = value.A;
			Invalidate();
		}
	}

	Color GetColor()
	{
		return Color.FromArgb(this._alpha, this._red, this._green, this._blue);
	}

	Color GetColor(int value)
	{
		// Returns the current color with the Mode's channel replaced by value; PrepareImage calls
		// this for 0 to 255 to draw the strip.
		return Mode switch
		{
			ColorBarMode.Blue => Color.FromArgb(this._alpha, this._red, this._green, value),
			ColorBarMode.Green => Color.FromArgb(this._alpha, this._red, value, this._blue),
			ColorBarMode.Red => Color.FromArgb(this._alpha, value, this._green, this._blue),
			ColorBarMode.Alpha => Color.FromArgb(value, this._red, this._green, this._blue),
			ColorBarMode.None => Color.Empty,
			_ => GetColor(),
		};
	}
	#region Key Handle
	protected override bool IsInputKey(System.Windows.Forms.Keys keyData)
	{
		// Left and Right (and Keys.Control) are claimed as input keys so arrow presses reach
		// OnKeyDown rather than moving focus.
		switch (keyData)
		{
			case System.Windows.Forms.Keys.Right:
				return true;
			case System.Windows.Forms.Keys.Left:
				return true;
			case System.Windows.Forms.Keys.Control:
				return true;
			default:
				return base.IsInputKey(keyData);
		}
	}

	protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
	{
		switch (e.KeyCode)
		{
			case System.Windows.Forms.Keys.Left:
				// Ctrl with an arrow moves by 10, a plain arrow by 1; e.g. 250 + 10 is clamped to
				// 255.
				Value -= e.Control ? 10 : 1;
				break;
			case System.Windows.Forms.Keys.Right:
				Value += e.Control ? 10 : 1;
				break;
		}
		base.OnKeyDown(e);
	}
	#endregion
	#region Image
	private Image PrepareImage()
	{
		Size s = ClientSize;

		if (showCursor)
			s.Height -= 14;

		var bitmap = new Bitmap(ClientSize.Width, ClientSize.Height);
		using var g = Graphics.FromImage(bitmap);

		g.Clear(BackColor);

		// Draws one 1-pixel line per value, so x equals the channel value.
		for (int i = 0; i < 256; i++)
		{
			using var pen = new Pen(GetColor(i));
			g.DrawLine(pen, new Point(i, 0), new Point(i, s.Height));
		}

		if (showCursor && Enabled)
		{
			int v = Value;

			var color = GetColor();

			using (var pen = new Pen(AutoCursorColor ? color : Color.Black))
				g.DrawLine(pen, new Point(v, s.Height + 1), new Point(v, Height));

			using var f = new Font(Font.FontFamily, 7, FontStyle.Regular);
			// Without a language value or Languages object, %cv in Text is replaced by the value;
			// otherwise the formatted language line receives %cv through a ReplaceRule.
			string text = string.IsNullOrWhiteSpace(LanguageValue) || LanguagesObject == null ? this.Text.Replace("%cv", Value.ToString()) :
				LanguagesObject.GetFormattedLanguageValue(LanguageValue, LanguageFormat, new ReplaceRule("%cv", Value));

			var size = Size.Round(g.MeasureString(text, f));

			// Flips the label to the left of the cursor when it would run past the strip; e.g. v
			// 240 and label width 30 give 270 > 256, so x becomes 210.
			int labelX = v + size.Width > s.Width ? v - size.Width : v;
			Point point = new(labelX, s.Height + 1);

			if (Focused)
				using (var brush = new SolidBrush(Color.FromArgb(40, color)))
					g.FillRectangle(brush, new Rectangle(point, Size.Round(g.MeasureString(text, f))));

			g.DrawString(text, f, Brushes.Black, point);
		}
		return bitmap;
	}
	#endregion
	#region Language
	[Browsable(false)]
	public Languages LanguagesObject
	{
		get => this._lng;
		set
		{
			this._lng = value;
			if (value != null)
			{
				// Repaints whenever the Languages object raises NewFile; assigning null only
				// clears the field.
				this._lng.NewFile += (s, e) => Refresh();
				Invalidate();
			}
		}
	}

	protected override void OnGotFocus(EventArgs e)
	{
		base.OnGotFocus(e);
		Invalidate();
	}

	protected override void OnLostFocus(EventArgs e)
	{
		base.OnLostFocus(e);
		Invalidate();
	}
	/// <summary>
	/// Set the format of the language value
	/// </summary>
	[Description("Get or set the format for the LanguageValue. Use %value for the value, %colon for a colon, %elipsis for an elipsis, %cv for the color value.")]
	[Category("Language")]
	[DefaultValue("%value")]
	public string LanguageFormat
	{
		get => this._languageFormat;
		set { this._languageFormat = value; Invalidate(); }
	}

	private string _languageFormat = "%value";
	/// <summary>
	/// Get or set the value representing a language line.
	/// </summary>
	[Description("The value to be used in combination with a BeldeRex.MLI.Languages object.")]
	[Category("Language")]
	public string LanguageValue
	{
		get => this.languageValue;
		set
		{
			this.languageValue = value;
			// Text becomes "%" + value and is used as the label only while LanguagesObject is
			// null.
			Text = "%" + value;
			Invalidate();
		}
	}
	#endregion
	/// <summary>
	/// Explicit interface member forwarding to Control.IsDisposed.
	/// </summary>
	bool ILanguagesObject.IsDisposed => IsDisposed;
}
