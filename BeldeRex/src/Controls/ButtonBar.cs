/*
 * Draws a fixed-width, left-docked vertical bar of BarButton items in its own paint handler,
 * stacking each new button below the previous one at a fixed height. Hover is worked out on demand
 * by hit-testing the last mouse position against button bounds. Focus is a separate per-button
 * cursor that exists only while the control itself has keyboard focus. The active button is
 * whichever button reports IsSelected; a click or Space activates a button, deactivates the others
 * and can bring its connected control to the front. An assigned Languages object calls SetLanguage
 * to retranslate button texts, and ButtonInfo is a standalone property bag with fixed defaults.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms.VisualStyles;
using BeldeRex;
using BeldeRex.Linq;
using BeldeRex.MLI;
using BeldeRex.Windows.Tools;

namespace BeldeRex.Controls;

/// <summary>
/// A ButtonBar with customisable attributes.
/// </summary>
[ToolboxBitmap(typeof(ButtonBar), "Images.ButtonBar.png")]
[Designer(typeof(Designer.ButtonBarDesigner))]
public sealed class ButtonBar : System.Windows.Forms.Control, ILanguagesObject
{
	/// <summary>
	/// Every button has this height; AddButton combines it with ButtonMargin to compute each
	/// button's vertical position.
	/// </summary>
	const int buttonHeight = 40;
	private bool containsCursor;
	/// <summary>
	/// Holds the last mouse move; HoveredButton hit-tests its Location, so it is only meaningful
	/// while containsCursor is true.
	/// </summary>
	System.Windows.Forms.MouseEventArgs mouseEventArgs;
	/// <summary>
	/// List order is both the paint order and the keyboard navigation order, and a button's index
	/// sets its vertical slot in AddButton.
	/// </summary>
	private List<BarButton> buttonCollection = new();
	int barWidth = 130;
	System.Windows.Forms.Padding buttonPadding = new(10, 5, 5, 5);
	bool _focusable = true;
	System.Drawing.Color buttonCenterColor = System.Drawing.Color.FromArgb(81, 81, 81);
	System.Drawing.Color buttonBorderGradientColor = System.Drawing.Color.FromArgb(120, 0, 0, 0);
	System.Drawing.Color buttonFocusColor = System.Drawing.Color.White;
	System.Drawing.Color buttonTextColor = System.Drawing.Color.White;

	/// <summary>
	/// With this false, handlers attached to the bar's own events are not invoked; the overrides
	/// below still run.
	/// </summary>
	protected override bool CanRaiseEvents => false;

	[DefaultValue(true)]
	[Category("Appearance")]
	[Description("Synchronise the Gradient with the Center Button Color.")]
	public bool SynchroniseButtonGradient { get; set; } = true;

	public ButtonBar() : base()
	{
		this.SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
		this.SetStyle(System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);
		this.SetStyle(System.Windows.Forms.ControlStyles.SupportsTransparentBackColor, true);
		this.SetStyle(System.Windows.Forms.ControlStyles.ResizeRedraw, true);
		// FixedWidth together with OnSizeChanged keeps the width at BarWidth.
		this.SetStyle(System.Windows.Forms.ControlStyles.FixedWidth, true);
		this.SetStyle(System.Windows.Forms.ControlStyles.Selectable, true);

		this.BackColor = System.Drawing.Color.FromArgb(103, 103, 103);
		Width = barWidth;
		this.Dock = System.Windows.Forms.DockStyle.Left;
	}

	[DefaultValue(true)]
	[Description("Allow the ButtonBar to be focused by keyboard input")]
	[Category("Behavior")]
	public bool Focusable
	{
		get => _focusable;
		set
		{
			_focusable = value;

			// Keeping Selectable in step with this flag decides whether the control can take
			// keyboard focus at all.
			this.SetStyle(System.Windows.Forms.ControlStyles.Selectable, _focusable);

			Refresh();
		}
	}

	[Description("The background color of the ButtonBar")]
	[DefaultValue(typeof(System.Drawing.Color), "103, 103, 103")]
	public new System.Drawing.Color BackColor
	{
		get => base.BackColor;
		set => base.BackColor = value;
	}

	[Description("The Center color of the buttons")]
	[DefaultValue(typeof(System.Drawing.Color), "81, 81, 81")]
	[Category("Appearance")]
	public System.Drawing.Color ButtonCenterColor
	{
		get => buttonCenterColor;
		set { buttonCenterColor = value; Refresh(); }
	}

	[Description("The Border gradient color of the buttons")]
	[DefaultValue(typeof(System.Drawing.Color), "120, 0, 0, 0")]
	[Category("Appearance")]
	public System.Drawing.Color ButtonBorderGradientColor
	{
		// When synchronised, the stored gradient color is ignored and the border uses the center
		// color at alpha 120; e.g. center 81,81,81 gives 120,81,81,81.
		get => SynchroniseButtonGradient ? System.Drawing.Color.FromArgb(120, buttonCenterColor) : buttonBorderGradientColor;
		set { buttonBorderGradientColor = value; Refresh(); }
	}

	[Description("The color of the Button Text")]
	[DefaultValue(typeof(System.Drawing.Color), "White")]
	[Category("Appearance")]
	public System.Drawing.Color ButtonTextColor
	{
		get => buttonTextColor;
		set { buttonTextColor = value; Refresh(); }
	}

	[Description("The color of the Button Focus")]
	[DefaultValue(typeof(System.Drawing.Color), "White")]
	[Category("Appearance")]
	public System.Drawing.Color ButtonFocusColor
	{
		get => buttonFocusColor;
		set { buttonFocusColor = value; Refresh(); }
	}
	#region Keyboard
	protected override void OnPreviewKeyDown(System.Windows.Forms.PreviewKeyDownEventArgs e)
	{
		base.OnPreviewKeyDown(e);

		if (!Focusable) return;

		// Marks Space and the arrow keys as input keys so they reach OnKeyDown instead of dialog
		// navigation; `and` binds tighter than `or`, so the range covers Left through Down.
		e.IsInputKey = e.KeyCode is System.Windows.Forms.Keys.Space or >= System.Windows.Forms.Keys.Left and <= System.Windows.Forms.Keys.Down;
	}

	protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
	{
		base.OnKeyDown(e);

		if (!Focusable) return;

		switch (e.KeyCode)
		{
			case System.Windows.Forms.Keys.Left or System.Windows.Forms.Keys.Up:
				// IndexOf yields -1 when no button is focused, and the index > 0 test then leaves
				// focus unchanged; at the first button nothing happens either.
				int index = this.buttonCollection.IndexOf(FocusedButton);
				if (index > 0)
				{
					FocusedButton = this.buttonCollection[index - 1];
				}
				break;

			case System.Windows.Forms.Keys.Right or System.Windows.Forms.Keys.Down:
				// With no focused button the index is -1, so any nonempty bar focuses its first
				// button; e.g. with three buttons -1 < 2 moves to index 0. At the last button
				// focus stays put.
				index = this.buttonCollection.IndexOf(FocusedButton);
				if (index < buttonCollection.Count - 1)
				{
					FocusedButton = this.buttonCollection[index + 1];
				}
				break;

			case System.Windows.Forms.Keys.Space:
				index = this.buttonCollection.IndexOf(FocusedButton);
				// Activates only when a focused button is in the collection; FocusedButton is null
				// while the control is unfocused.
				if (index >= 0)
				{
					ActiveButton = FocusedButton;
					Refresh();
				};
				break;
		}
	}
	#endregion

	protected override void OnMouseEnter(System.EventArgs e)
	{
		base.OnMouseEnter(e);

		this.containsCursor = true;
	}

	protected override void OnMouseLeave(System.EventArgs e)
	{
		base.OnMouseLeave(e);

		this.containsCursor = false;

		Refresh();
	}

	protected override void OnSizeChanged(System.EventArgs e)
	{
		base.OnSizeChanged(e);

		// Setting Width raises SizeChanged again, but the second pass finds the widths equal and
		// stops.
		if (this.Width != BarWidth) this.Width = BarWidth;
	}

	protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
	{
		base.OnMouseMove(e);

		// Stored so that HoveredButton can hit-test later, including from OnPaint.
		this.mouseEventArgs = e;

		Cursor = HoveredButton != null ? System.Windows.Forms.Cursors.Hand : System.Windows.Forms.Cursors.Default;

		// Repaints on every move so the hover highlight follows the pointer.
		Refresh();
	}

	protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
	{
		base.OnMouseDown(e);

		BarButton btn = this.HoveredButton;

		// Only a left click on a button that is not already active changes the selection; clicking
		// the active button does nothing.
		if (e.Button == System.Windows.Forms.MouseButtons.Left && btn != null && btn != ActiveButton)
			ActiveButton = btn;
	}

	protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs pevent)
	{
		base.OnPaintBackground(pevent);

		using var bgBrush = new System.Drawing.SolidBrush(BackColor);

		pevent.Graphics.FillRectangle(bgBrush, ClientRectangle);
	}

	protected override void OnBackColorChanged(System.EventArgs e)
	{
		base.OnBackColorChanged(e);

		Refresh();
	}

	protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
	{
		base.OnPaint(e);

		var g = e.Graphics;

		foreach (var btn in this.buttonCollection)
		{
			// Flags are combined per button, so one button can be both hovered and focused.
			ButtonState state = ButtonState.Normal;

			if (btn == HoveredButton)
				state |= ButtonState.MouseHover;

			if (btn == FocusedButton)
				state |= ButtonState.Focused;

			// ButtonBorderGradientColor is read through its getter, so synchronisation with the
			// center color applies at paint time.
			btn.PaintButton(g, state, ButtonCenterColor, ButtonBorderGradientColor, ButtonFocusColor, ButtonTextColor);
		}
	}

	protected override void OnGotFocus(System.EventArgs e)
	{
		base.OnGotFocus(e);

		// Focus starts on the active button, else on the first one; with no buttons FocusedButton
		// stays null.
		FocusedButton = ActiveButton ?? buttonCollection.FirstOrDefault();
	}

	protected override void OnLostFocus(System.EventArgs e)
	{
		base.OnLostFocus(e);

		FocusedButton = null;
	}

	[DefaultValue(typeof(System.Windows.Forms.Padding), "10, 5, 5, 5")]
	[Description("The margin of the individual buttons")]
	[Category("Layout")]
	public System.Windows.Forms.Padding ButtonMargin
	{
		get => this.buttonPadding;
		set { this.buttonPadding = value; Refresh(); }
	}

	[DefaultValue(130)]
	[Description("The Width of the buttonbar")]
	[Category("Layout")]
	public int BarWidth
	{
		get => this.barWidth;
		set
		{
			// The new width takes effect through OnSizeChanged; existing buttons keep the size
			// computed when they were added.
			this.barWidth = value;

			// Forces the resizing
			OnSizeChanged(System.EventArgs.Empty);
		}
	}

	[DefaultValue(false)]
	[Description("Bring the control associated to the activated button to the front")]
	[Category("Behavior")]
	public bool BringToFrontActiveButtonControl { get; set; }

	[Browsable(false)]
	public BarButton HoveredButton
	{
		// Null whenever the pointer is outside the bar, even though mouseEventArgs still holds the
		// last position.
		get => this.containsCursor ? PointToButton(mouseEventArgs.Location) : null;
	}

	[Browsable(false)]
	public BarButton FocusedButton
	{
		// Returns the stored button only when the bar is Focusable and currently focused, so
		// painting shows no focus marker otherwise.
		get => Focusable ? (Focused ? this._focusedButton : null) : null;
		private set
		{
			// Ignored when not Focusable, so such a bar never tracks a focused button.
			if (!Focusable) return;
			this._focusedButton = value;
			Refresh();
		}
	}

	public BarButton PointToButton(System.Drawing.Point point)
	{
		foreach (var btn in buttonCollection)
		{
			// The first match in collection order wins; points in the margin gaps between buttons
			// give null.
			if (btn.Bounds.Contains(point)) return btn;
		}
		return null;
	}

	[Browsable(false)]
	[DefaultValue(null)]
	public BarButton ActiveButton
	{
		// Derived from the buttons' own IsSelected flags rather than stored here: the first
		// selected button, or null.
		get => this.buttonCollection.FirstOrDefault(btn => btn.IsSelected);
		set
		{
			// Assigning null is ignored and does not clear the active button; DeactivateButtons
			// does that.
			if (value != null)
			{
				// Focus follows activation, though this assignment is dropped when not Focusable;
				// the other buttons are deactivated before value is activated.
				FocusedButton = value;
				DeactivateButtons(value);
				value.ActivateButton();

				if (BringToFrontActiveButtonControl && value.ConnectedControl != null)
					value.ConnectedControl.BringToFront();
			}
		}
	}

	private BarButton _focusedButton;

	public void DeactivateButtons(BarButton except = null)
	{
		// Skips except, which may be null to deactivate every button, then repaints once.
		foreach (var btn in this.buttonCollection.Where(btn => btn != except))
		{
			btn.DeactivateButton();
		}
		Refresh();
	}

	public void AddButton(BarButton button, bool activate = false)
	{
		this.buttonCollection.Add(button);
		// IndexOf finds the first occurrence, so adding the same button twice places it by its
		// earlier slot.
		int i = this.buttonCollection.IndexOf(button);

		// Y = Top*(i+1) + 40*i; with the default margin 10,5,5,5 the buttons land at y 5, 50 and
		// 95, leaving a 5 px gap above each.
		button.Location = new System.Drawing.Point(ButtonMargin.Left, ButtonMargin.Top * (i + 1) + buttonHeight * i);

		// The width fills the bar from the left margin: 130 - 10 + 1 = 121 by default. Position,
		// size and font are fixed here, so later changes to ButtonMargin, BarWidth or Font do not
		// move existing buttons.
		button.Size = new System.Drawing.Size(BarWidth - ButtonMargin.Left + 1, buttonHeight);
		button.Font = this.Font;

		if (activate)
		{
			// Unlike the ActiveButton setter, this path neither moves focus nor brings the
			// connected control forward; DeactivateButtons also performs the Refresh that the else
			// branch does.
			button.ActivateButton();

			DeactivateButtons(button);
		}
		else
		{
			Refresh();
		}
	}

	public BarButton AddButton(string text, System.EventHandler activatedEventHandler = null, System.Drawing.Image image = null, bool activate = false, System.Windows.Forms.Control connectedControl = null)
	{
		var btn = new BarButton(text, image, connectedControl);

		// The handler is attached before the button is added, so it is already in place when
		// activate is true.
		if (activatedEventHandler != null) btn.ButtonActivated += activatedEventHandler;

		AddButton(btn, activate);

		return btn;
	}
	#region ILanguagesObject
	[Browsable(false)]
	[DefaultValue(null)]
	public Languages LanguagesObject
	{
		get => this.lng;
		set
		{
			this.lng = value;
			// Registers SetLanguage as the callback; Dispose unregisters it.
			this.lng?.AddNewFileMethod(this.SetLanguage, true);
		}
	}

	private Languages lng;

	public void SetLanguage()
	{
		foreach (var btn in this.buttonCollection)
		{
			// Buttons with a blank languageValue keep their current Text.
			if (!string.IsNullOrWhiteSpace(btn.languageValue))
				btn.Text = this.lng[btn.languageValue, false];
		}
		Refresh();
	}
	#endregion

	protected override void Dispose(bool disposing)
	{
		// After base disposal the collection is dropped and the language callback removed, so lng
		// no longer calls into this control.
		base.Dispose(disposing);

		if (disposing)
		{
			this.buttonCollection = null;
			this.LanguagesObject?.RemoveNewFileMethod(SetLanguage);
		}
	}
	/// <summary>
	/// Explicit interface member forwarding to Control.IsDisposed.
	/// </summary>
	bool ILanguagesObject.IsDisposed => this.IsDisposed;
}

/// <summary>
/// Describes one button for drawing: the constructor takes geometry, text, image, state and image
/// position and gives every other setting a default.
/// </summary>
public sealed class ButtonInfo
{
	public ButtonInfo(System.Drawing.Rectangle rectangle, string text, System.Drawing.Image image = null,
		ButtonState state = ButtonState.Normal, ImagePosition position = ImagePosition.LeftFromText)
	{
		Rectangle = rectangle;
		Text = text;
		Image = image;

		this.ImagePosition = position;
		this.ButtonState = state;

		// Defaults are image plus text, the system default font, a ButtonFace foreground, no split
		// and every boolean flag off; SetFontInfo replaces font and color together.
		DisplayMode = DisplayMode.ImageAndText;
		Font = System.Drawing.SystemFonts.DefaultFont;
		ForeColor = System.Drawing.SystemColors.ButtonFace;
		SplitStyle = ButtonSplitStyle.NoSplit;
		IsDefault = false;
		IsKeyActivated = false;
		Focused = false;
		ShouldDrawDropDown = false;
		ShowKeyboardCues = false;
	}

	public void SetFontInfo(System.Drawing.Font font, System.Drawing.Color foreColor)
	{
		Font = font;
		ForeColor = foreColor;
	}

	public ButtonState ButtonState { get; set; }
	public System.Drawing.Rectangle Rectangle { get; set; }
	public DisplayMode DisplayMode { get; set; }
	public System.Drawing.Font Font { get; set; }
	public System.Drawing.Image Image { get; set; }
	public System.Drawing.Color ForeColor { get; set; }
	public ImagePosition ImagePosition { get; set; }
	public ButtonSplitStyle SplitStyle { get; set; }
	public bool IsDefault { get; set; }
	public bool IsKeyActivated { get; set; }
	public bool Focused { get; set; }
	public bool ShouldDrawDropDown { get; set; }
	public bool ShowKeyboardCues { get; set; }
	public string Text { get; set; }
}
