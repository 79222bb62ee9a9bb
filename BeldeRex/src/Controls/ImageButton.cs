using System;
using System.ComponentModel;
using System.Drawing;
using BeldeRex.Imaging;
using BeldeRex.Windows.Imaging;
using System.Windows.Forms;

namespace BeldeRex.Controls
{
    /// <summary>
    /// A control which can display an image and can flip displayed image between 4 different images.
    /// </summary>
    [ToolboxBitmap(typeof(ImageButton), "Images.ImageButton.png")]
    public sealed class ImageButton : SpecialButtonBase
    {
        private bool _showText = true;

        /// <summary>
        /// Initializes a <see cref="ImageButton"/>.
        /// </summary>
        public ImageButton()
        {
        }

		protected override void RedrawControl()
		{
			base.RedrawControl();
			// The button only resizes when auto-size is on, a default image is set and the size
			// differs, which avoids resizing on every redraw.
			if (AutoSize && DefaultImage != null)
			{
				if (!base.Size.Equals(DefaultImage.Size))
				{
					PerformAutoSize();
				}
			}
		}

        /// <summary>
        /// Sets the images with a <see cref="Sprite"/>.
        /// </summary>
        /// <param name="sprite">The sprite which contains the images.</param>
        /// <param name="imageIndex">The index of the set of frames.</param>
        /// <param name="defaultFrame">The default frame index.</param>
        /// <param name="hoverFrame">The hover frame index.</param>
        /// <param name="downFrame">The down frame index.</param>
        /// <param name="focusFrame">The focus frame index.</param>
        public void SetSprite(Sprite sprite, int imageIndex, int defaultFrame, int hoverFrame, int downFrame, int focusFrame)
        {
            // The active image index must be set before the frames are read, because GetFrame
            // reads from the active image.
            sprite.ActiveImageIndex = imageIndex;

            // Each assignment triggers its own redraw, so this method redraws four times.
            DefaultImage = sprite.GetFrame(defaultFrame);
            HoverImage = sprite.GetFrame(hoverFrame);
            DownImage = sprite.GetFrame(downFrame);
            FocusImage = sprite.GetFrame(focusFrame);
        }

        /// <summary>
        /// Raises the <see cref="Control.OnResize"/> event.
        /// </summary>
		/// <param name="e">The <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            if (AutoSize)
            {
                PerformAutoSize();
            }
        }

        protected override void OnButtonPaint(ButtonState state, PaintEventArgs e)
        {
            Image GetImage()
            {
                if (base.DesignMode)
                {
                    return DefaultImage;
                }

                switch (state)
                {
                    case ButtonState.Normal:
                        // The focus image is shown only when the button is the default button or
                        // has focus; otherwise the default image is shown.
                        if (IsDefault || Focused) return FocusImage;
                        else return DefaultImage;
                    case ButtonState.MouseHover:
                        return HoverImage;
                    case ButtonState.Disabled:
                        // A disabled image is built from DefaultImage on every paint of this
                        // state.
                        return DefaultImage.ToDisabledImage();
                    case ButtonState.MouseOtherDown:
                    // Both pressed states (other and default button) draw the down image.
                    case ButtonState.MouseDefaultDown:
                        return DownImage;
                }

                return null;
            }
            Graphics g = e.Graphics;

            // Without a default image nothing is drawn, including the text.
            if (DefaultImage == null)
                return;

            Image image = GetImage();
            // The disabled image is made for this paint alone.
            using var disabledImage = state == ButtonState.Disabled && !base.DesignMode ? image : null;
            // The image is drawn at its natural size from the top left, without scaling to the
            // control.
            g.DrawImage(image, new Point(0, 0));

			if (ShowText)
			{
				// An empty size tells the text painter that no image takes space beside the text.
				Size imageSize = ImageLeftFromText ? image.Size : Size.Empty;
                ControlPainter.DrawText(g, base.ClientSize, ForeColor, Font, Text, Enabled, false, ShowKeyboardCues, default(DisplayMode), default(ImagePosition), imageSize);
			}
        }

        /// <summary>
        /// Sets the <see cref="ImageButton"/> to its default size of the images specified.
        /// </summary>
        private void PerformAutoSize()
        {
			if (!AutoSize || DefaultImage == null)
            { return; }

            Size = DefaultImage.Size;
        }

        /// <summary>
        /// Gets or sets the <see cref="Image"/> which is shown when <see cref="ButtonState.MouseDefaultDown"/>
        /// </summary>
		[DefaultValue(null), Category("Images"), Description("The image shown when the control is clicked")]
        public Image DownImage
        {
            get
            {
                // At run time an unset state image falls back along a chain: Focus to Hover, Hover
                // to Default, Down to Default. In the designer null is returned, so the unset
                // value is not serialized.
                if (_downImage == null && !DesignMode)
                    return DefaultImage;
                return _downImage;
            }
            set
            {
                _downImage = value;
                RedrawControl();
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="Image"/> which is shown when holding the <see cref="Keys.Enter"/> key / when focussed.
        /// </summary>
		[DefaultValue(null), Category("Images"), Description("The image shown when the control is focused")]
        public Image FocusImage
        {
            get
            {
                if (_focusImage == null && !DesignMode)
                    return HoverImage;
                return _focusImage;
            }
            set
            {
                _focusImage = value;
                RedrawControl();
            }
        }
        /// <summary>
        /// Gets or sets the image shown when <see cref="ButtonState.MouseHover"/>.
        /// </summary>
		[DefaultValue(null), Category("Images"), Description("The image shown when the control is hovered")]
        public Image HoverImage
        {
            get
            {
                if (_hoverImage == null && !DesignMode)
                    return DefaultImage;
                return _hoverImage;
            }
            set
            {
                _hoverImage = value;
                RedrawControl();
            }
        }
        /// <summary>
        /// Gets or sets the image which will be shown.
        /// </summary>
		[DefaultValue(null), Category("Images"), Description("The default image")]
        public Image DefaultImage
        {
			get => _defaultImage;
			set
			{
				_defaultImage = value;
				RedrawControl();
			}
		}

        /// <summary>
        /// Get or sets if text should be shown.
        /// </summary>
		[DefaultValue(true), Category("Appearance"), Description("Set if the text should be shown")]
        public bool ShowText
        {
            get => _showText;
            set
            {
                _showText = value;
                RedrawControl();
            }
        }

        /// <summary>
        /// Gets or sets if the button should be automaticially sized to fit the images.
        /// </summary>
		[Browsable(true), DefaultValue(true)]
        public new bool AutoSize
        {
            get => base.AutoSize;
            set
            {
                // Turning auto-size on sizes the button to its default image immediately.
                base.AutoSize = value;
                if (AutoSize)
                    PerformAutoSize();
            }
        }

        public bool ImageLeftFromText { get; set; }



        #region Graphics
        private Image _defaultImage;
        private Image _hoverImage;
        private Image _downImage;
        private Image _focusImage;
        #endregion
    }
}
