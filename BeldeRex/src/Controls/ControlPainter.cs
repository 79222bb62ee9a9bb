using System;
using System.Drawing;
using System.Windows.Forms;
using BeldeRex.Linq;
using BeldeRex.Windows.Imaging;

namespace BeldeRex.Controls {
    /// <summary>
    /// Paints the owner-drawn buttons: a system push button for the state, the image, the text and,
    /// for a button with a drop-down menu, the arrow strip on the right.
    /// </summary>
    public static class ControlPainter {
        /// <summary>
        /// Width of the drop-down strip, the same 15 pixels StyleButton uses for its SpecialArea.
        /// </summary>
        private const int DropDownWidth = 15;
        private const int ContentPadding = 4;
        private const int ImageTextGap = 2;

        /// <summary>
        /// Paints a whole button. The image shows unless the mode is TextOnly; the text shows in
        /// TextOnly and ImageAndText, and in the other modes when there is no image. A pressed button
        /// has its content moved one pixel down and right; a focused one reached by keyboard gets a
        /// focus frame.
        /// </summary>
        public static void PaintButton(Control control, Graphics g, ButtonState state, Rectangle rectangle, bool isDefault, bool isKeyActivated, bool focused,
            DisplayMode displayMode, string text, Font font, bool shouldDrawDropDown, bool showKeyboardCues, Image image, Color foreColor,
            ImagePosition imagePosition, ButtonSplitStyle splitStyle) {
            var pushState = state.ConvertState(isDefault);
            if (ButtonRenderer.IsBackgroundPartiallyTransparent(pushState)) {
                ButtonRenderer.DrawParentBackground(g, rectangle, control);
            }
            ButtonRenderer.DrawButton(g, rectangle, pushState);

            bool hot = state is ButtonState.MouseHover or ButtonState.MouseDefaultDown or ButtonState.MouseOtherDown;
            if (shouldDrawDropDown) {
                var strip = new Rectangle(rectangle.Right - DropDownWidth, rectangle.Y, DropDownWidth, rectangle.Height);
                // NormalSplit always shows the split line, AutomaticNormalSplit while the mouse is on
                // the button; SimpleSplit then frames the strip instead. FullClickCommandButton opens the
                // menu from the whole button, so it has no split.
                if (splitStyle == ButtonSplitStyle.NormalSplit || (splitStyle == ButtonSplitStyle.AutomaticNormalSplit && hot)) {
                    g.DrawLine(SystemPens.ControlDark, strip.Left, strip.Top + 4, strip.Left, strip.Bottom - 5);
                } else if (splitStyle == ButtonSplitStyle.SimpleSplit && hot) {
                    g.DrawRectangle(SystemPens.ControlDark, strip.Left, strip.Top + 2, strip.Width - 3, strip.Height - 5);
                }
                var arrowColor = control.Enabled ? foreColor : SystemColors.GrayText;
                g.DrawImageUnscaled(ImageTools.DropDownImage(arrowColor, ImageTools.DropDownImageOrientation.Down, strip.Size), strip.Location);
            }

            bool showImage = image != null && displayMode != DisplayMode.TextOnly;
            bool showText = displayMode is DisplayMode.TextOnly or DisplayMode.ImageAndText || !showImage;
            var bounds = rectangle;
            if (state is ButtonState.MouseDefaultDown or ButtonState.MouseOtherDown) {
                bounds.Offset(1, 1);
            }

            if (showImage) {
                var content = GetContentArea(bounds, shouldDrawDropDown);
                var imageRect = showText
                    ? Arrange(content, image.Size, MeasureText(text, font), imagePosition, out _)
                    : new Rectangle(content.X + (content.Width - image.Width) / 2, content.Y + (content.Height - image.Height) / 2, image.Width, image.Height);
                if (control.Enabled) {
                    g.DrawImage(image, imageRect);
                } else {
                    ControlPaint.DrawImageDisabled(g, image, imageRect.X, imageRect.Y, Color.Transparent);
                }
            }
            if (showText) {
                DrawText(g, bounds, foreColor, font, text, control.Enabled, shouldDrawDropDown, showKeyboardCues,
                    showImage ? DisplayMode.ImageAndText : DisplayMode.TextOnly, imagePosition, showImage ? image.Size : Size.Empty);
            }

            if (focused && isKeyActivated) {
                ControlPaint.DrawFocusRectangle(g, Rectangle.Inflate(rectangle, -3, -3));
            }
        }

        /// <summary>
        /// Draws the text of a button of the given client size, centred in the room the image and the
        /// drop-down strip leave. An empty image size means no image takes room beside the text;
        /// ImageOnly draws no text, TextOnly gives the image no room. A disabled button's text is grey;
        /// mnemonic underlines show only with keyboard cues.
        /// </summary>
        public static void DrawText(Graphics g, Size clientSize, Color foreColor, Font font, string text, bool enabled, bool shouldDrawDropDown,
            bool showKeyboardCues, DisplayMode displayMode, ImagePosition imagePosition, Size imageSize)
            => DrawText(g, new Rectangle(Point.Empty, clientSize), foreColor, font, text, enabled, shouldDrawDropDown, showKeyboardCues, displayMode, imagePosition, imageSize);

        private static void DrawText(Graphics g, Rectangle bounds, Color foreColor, Font font, string text, bool enabled, bool shouldDrawDropDown,
            bool showKeyboardCues, DisplayMode displayMode, ImagePosition imagePosition, Size imageSize) {
            if (displayMode == DisplayMode.ImageOnly || string.IsNullOrEmpty(text)) {
                return;
            }
            var content = GetContentArea(bounds, shouldDrawDropDown);
            Arrange(content, displayMode == DisplayMode.TextOnly ? Size.Empty : imageSize, MeasureText(text, font), imagePosition, out var textRect);

            var flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis;
            if (!showKeyboardCues) {
                flags |= TextFormatFlags.HidePrefix;
            }
            TextRenderer.DrawText(g, text, font, textRect, enabled ? foreColor : SystemColors.GrayText, flags);
        }

        private static Size MeasureText(string text, Font font)
            => string.IsNullOrEmpty(text) ? Size.Empty : TextRenderer.MeasureText(text, font);

        /// <summary>
        /// The button's area inside the padding, less the drop-down strip.
        /// </summary>
        private static Rectangle GetContentArea(Rectangle bounds, bool shouldDrawDropDown) {
            var content = Rectangle.Inflate(bounds, -ContentPadding, -ContentPadding);
            if (shouldDrawDropDown) {
                content.Width -= DropDownWidth;
            }
            return content;
        }

        /// <summary>
        /// Places image and text in the content area. The FromText/Text positions centre image and
        /// text as one group with the image on the named side; the ControlBorder positions put the
        /// image against that border and give the text the rest. Returns the image's rectangle, empty
        /// for an empty image size (the text then gets the whole area).
        /// </summary>
        private static Rectangle Arrange(Rectangle content, Size image, Size text, ImagePosition position, out Rectangle textRect) {
            textRect = content;
            if (image.IsEmpty) {
                return Rectangle.Empty;
            }
            bool vertical = position is ImagePosition.AboveText or ImagePosition.BeneathText;
            bool imageFirst = position is ImagePosition.LeftFromText or ImagePosition.AboveText or ImagePosition.LeftControlBorder;
            bool border = position is ImagePosition.LeftControlBorder or ImagePosition.RightControlBorder;

            // Lengths along the axis the image and text share.
            int length = vertical ? content.Height : content.Width;
            int imageLength = (vertical ? image.Height : image.Width) + ImageTextGap;
            int group = border ? length : Math.Min(length, imageLength + (vertical ? text.Height : text.Width));
            int start = (length - group) / 2;
            int imageAt = imageFirst ? start : start + group - imageLength + ImageTextGap;
            int textAt = imageFirst ? start + imageLength : start;
            int textLength = Math.Max(0, group - imageLength);

            if (vertical) {
                textRect = new Rectangle(content.X, content.Y + textAt, content.Width, textLength);
                return new Rectangle(content.X + (content.Width - image.Width) / 2, content.Y + imageAt, image.Width, image.Height);
            }
            textRect = new Rectangle(content.X + textAt, content.Y, textLength, content.Height);
            return new Rectangle(content.X + imageAt, content.Y + (content.Height - image.Height) / 2, image.Width, image.Height);
        }
    }
}
