/*
 * Split button drawn by ControlPainter, with a main area that raises Click and an optional
 * 15-pixel strip on the right that opens DropDownMenu below the button. The split style, the menu
 * and DrawDropDownOnCount decide whether the strip exists. UpdateSplitButtonStyle turns that
 * decision into the base class's SpecialArea. Because RedrawControl calls it before every repaint,
 * resizing, menu item changes and style changes keep the strip current. With
 * FullClickCommandButton, the whole button opens the menu.
 */
using BeldeRex.Controls.Interfaces;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace BeldeRex.Controls {
    [ToolboxBitmap(typeof(StyleButton), "Images.StyleButton.png")]
    public class StyleButton : SpecialButtonBase {
        private DisplayMode displayMode;
        private ContextMenuStrip dropDownMenu;
        private ImagePosition imagePosition;
        private Image image = null;
        private ButtonSplitStyle splitStyle;
        private bool drawDropDownOnCount = true;
        /// <summary>
        /// Stored once so the same delegate instance can be unsubscribed from a previous menu. Its
        /// redraw also recomputes the split strip after items are added or removed.
        /// </summary>
        ToolStripItemEventHandler dropDownChanged;
        public StyleButton() {
            dropDownChanged = (s, e) => {
                RedrawControl();
            };
        }

        [Category(nameof(Category.Appearance)),
        Description("The image on the button"), DefaultValue(null)]
        public Image Image {
            get { return image; }
            set { image = value; RedrawControl(); }
        }

        [Category("Layout"), Description("The ImagePosition of the Image on the StyleButton"),
        DefaultValue(typeof(ImagePosition), nameof(ImagePosition.LeftFromText))]
        public ImagePosition ImagePosition {
            get { return imagePosition; }
            set { imagePosition = value; RedrawControl(); }
        }

        [Category(nameof(Category.Behavior)),
        DefaultValue(true), Description("Get / Set if the DropDownImage should be hidden on count of zero items")]
        public bool DrawDropDownOnCount {
            get { return drawDropDownOnCount; }
            set {
                drawDropDownOnCount = value;
                RedrawControl();
            }
        }

        /// <summary>
        /// AutomaticNormalSplit hides the arrow without a menu, or with an empty menu while
        /// DrawDropDownOnCount is set; NoSplit never shows it; every other style always does.
        /// </summary>
        private bool GetShouldDrawDropDown() {
            switch (splitStyle) {
            case ButtonSplitStyle.AutomaticNormalSplit:
                if (DropDownMenu != null) {
                    if (DrawDropDownOnCount && DropDownMenu.Items.Count == 0) {
                        return false;
                    }
                } else {
                    return false;
                }
                break;
            case ButtonSplitStyle.NoSplit:
                return false;
            default:
                break;
            }
            return true;
        }

        private void UpdateSplitButtonStyle() {
            if (SplitStyle == ButtonSplitStyle.FullClickCommandButton) {
                SpecialArea = ClientRectangle;
            } else {
                // For example, a 100×23 button gets a strip at x 85 to 99 over the full height.
                // Without an arrow the area is empty, so every left release inside the bounds is
                // an ordinary click.
                SpecialArea = GetShouldDrawDropDown() ? new Rectangle(new Point(Width - 15, 0), new Size(15, Height)) :
                    Rectangle.Empty;
            }
        }

        [Category(nameof(Category.Behavior)),
DefaultValue(typeof(ButtonSplitStyle), nameof(ButtonSplitStyle.AutomaticNormalSplit)),
Description("Set the style of the StyleButton")]
        public ButtonSplitStyle SplitStyle {
            get { return splitStyle; }
            set {
                splitStyle = value;
                UpdateSplitButtonStyle();
                RedrawControl();
            }
        }

        [Category("Layout"), Description("The DisplayMode of the StyleButton."),
DefaultValue(typeof(DisplayMode), nameof(DisplayMode.Automatic))]
        public DisplayMode DisplayMode {
            get { return displayMode; }
            set {
                // Before the handle exists the value is stored unchecked. After that, TextOnly
                // with blank text, or ImageOnly without an image, falls back to Automatic.
                if (Created) {
                    if (string.IsNullOrWhiteSpace(Text) && value == DisplayMode.TextOnly) {
                        value = DisplayMode.Automatic;
                    }
                    if (Image == null & value == DisplayMode.ImageOnly) {
                        value = DisplayMode.Automatic;
                    }
                }
                displayMode = value;
                RedrawControl();
            }
        }

        [Category(nameof(Category.Behavior)), DefaultValue(null),
Description("The menu displayed when the dropdownbutton is pressed")]
        public ContextMenuStrip DropDownMenu {
            get { return dropDownMenu; }
            set {
                // When no menu was set before, unsubscribing fails on the null field and the empty
                // catch lets the setter continue.
                try {
                    dropDownMenu.ItemAdded -= dropDownChanged;
                    dropDownMenu.ItemRemoved -= dropDownChanged;
                } catch { }
                dropDownMenu = value;
                if (dropDownMenu != null) {
                    dropDownMenu.ItemAdded += dropDownChanged;
                    dropDownMenu.ItemRemoved += dropDownChanged;
                }
                // Losing the menu resets every style but NoSplit to AutomaticNormalSplit, which then
                // hides the arrow.
                if (dropDownMenu == null) {
                    if (SplitStyle != ButtonSplitStyle.NoSplit) {
                        SplitStyle = ButtonSplitStyle.AutomaticNormalSplit;
                    }
                }
            }
        }

        protected override void RedrawControl() {
            // Recomputes SpecialArea before every repaint, so the strip follows size, style and
            // menu item count.
            UpdateSplitButtonStyle();
            base.RedrawControl();
        }

        protected override void OnButtonPaint(ButtonState state, PaintEventArgs e) {
            Graphics g = e.Graphics;
            Rectangle rc = ClientRectangle;
            // The same GetShouldDrawDropDown result that sized SpecialArea tells the painter
            // whether to draw the arrow, so the drawn arrow and the clickable strip match outside
            // FullClickCommandButton.
            ControlPainter.PaintButton(this,g, state, rc, IsDefault, IsKeyActivated,Focused, DisplayMode, Text, Font,GetShouldDrawDropDown(),false,Image,ForeColor,ImagePosition,this.SplitStyle);
            
        }



        protected override void OnSpecialClick(EventArgs e) {
            if (DropDownMenu != null) {
                // Point (0, ClientSize.Height) is the button's lower-left corner, so the menu
                // opens directly below it. Without a menu the special click does nothing.
                DropDownMenu.Show(this, new Point(0, ClientSize.Height));
            }
        }
    }
}
