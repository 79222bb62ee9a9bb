using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BeldeRex.Controls
{
    /// <summary>
    /// Represents a Double Buffered <see cref="Windows.Forms.Control"/> which can display a banner.
    /// </summary>
    [ToolboxBitmap(typeof(ImageBanner), "Images.ImageBanner.png")]
    public sealed class ImageBanner : Control
    {
        private readonly List<Image> images = new List<Image>();
        private Color backColor = Color.FromArgb(248, 248, 248), borderColor = Color.FromArgb(210, 210, 210);
        private ImageBannerBackgroundStyle backgroundStyle;
        private Image backgroundImage;
        private ImageAlign imageAlign;

        /// <summary>
        /// Occurs when the <see cref="PerformDrawBackground(PaintEventArgs)"/> is called.
        /// </summary>
        public event PaintEventHandler DrawBackground;

        /// <summary>
        /// Initialize the class <see cref="ImageBanner"/>.
        /// </summary>
        public ImageBanner()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            // The banner docks to the top by default and sizes its own height from its images.
            Dock = DockStyle.Top;
			imageAlign = ImageAlign.Center;
        }

        /// <summary>
        /// Raises the <see cref="OnResize"/> event.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnResize(EventArgs e)
		{
			// Height is adjusted before the base resize logic runs; setting Height here raises
			// resize again, which then finds the same height.
			Redraw();

			base.OnResize(e);
		}

        /// <summary>
        /// Raises the <see cref="OnPaintBackground"/> event.
        /// </summary>
        /// <param name="pevent">A <see cref="PaintEventArgs"/> that contains the event data</param>
        protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			// The base call runs first, so each style draws over the standard back color fill.
			base.OnPaintBackground(pevent);

			Graphics g = pevent.Graphics;
			switch (BackgroundStyle)
			{
				case ImageBannerBackgroundStyle.DefaultBackground:
					using (var brush = new SolidBrush(BackColor))
						g.FillRectangle(brush, ClientRectangle); // Background
					// The border is drawn on the last pixel row, Height - 1, so it stays inside
					// the client area.
					using (var pen = new Pen(BorderColor, 1))
						g.DrawLine(pen, new Point(0, Height - 1), new Point(ClientSize.Width, Height - 1)); // Bottom Border
					break;
				case ImageBannerBackgroundStyle.ImageBackground:
					// With no background image, this style leaves only the base back color fill.
					if (backgroundImage != null)
						g.DrawImage(backgroundImage, ClientRectangle);
					break;
				case ImageBannerBackgroundStyle.CustomBackground:
                    // The custom style draws nothing itself; without a DrawBackground handler,
                    // only the base fill shows.
                    PerformDrawBackground(pevent);
					break;
			}
        }

		/// <summary>
		/// Raises the <see cref="OnPaint"/> event.
		/// </summary>
        /// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data</param>
        protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// Images is rebuilt as a read-only wrapper on every access; returning early skips all
			// layout when the list is empty.
			if (images == null || !images.Any())
			{ return; }

			// With no ImageAlign.Left or Center case matching, x stays 0 and the images start at
			// the left edge.
			float width = ClientSize.Width, height = ClientSize.Height, imagesWidth = Images.Sum(i => i.Width), x = 0;
			// Determine start x position
			switch (ImageAlign)
			{
				case ImageAlign.Left:
					x = Padding.Left;
					break;
				case ImageAlign.Center:
					// Images are centered as one group. Width 400 and total image width 100 give a
					// start x of 150.
					x = (width / 2) - (imagesWidth / 2);
					break;
			}

			foreach (Image logo in Images)
			{
				// Each image is centered vertically on its own. Height 60 and image height 40 give
				// y = 10.
				float vertpos = (height / 2) - (logo.Height / 2);
				PointF logoPos = new PointF(x, vertpos); x += logo.Width;

				e.Graphics.DrawImage(logo, new Rectangle(Point.Round(logoPos), logo.Size));
			}
		}

        /// <summary>
        /// Redraws the control
        /// </summary>
		private void Redraw()
		{
			UpdateHeight();

			Invalidate(true);
			// Update paints at once, so every property setter and list change repaints
			// synchronously.
			Update();
		}

        /// <summary>
        /// Update the height of the control.
        /// </summary>
		private void UpdateHeight()
		{
			if (Images.Any())
			{
				// The height is the tallest image plus 10 pixels; an empty list keeps the current
				// height.
				Height = Images.Max(i => i.Height) + 10;
			}
		}

        /// <summary>
        /// Raises the <see cref="DrawBackground"/> event.
        /// </summary>
        /// <param name="e">The <see cref="PaintEventArgs"/> that contains the event data</param>
        private void PerformDrawBackground(PaintEventArgs e)
        {
            DrawBackground?.Invoke(this, e);
        }

        /// <summary>
        /// Gets or sets an image which determines the height.
        /// </summary>
		[Category("Layout"), Description("Set an image to set the height of the control, the image will not be shown"), DesignOnly(true), EditorBrowsable(EditorBrowsableState.Never)]
        public Image SizeImage
        {
            // Always returns null, so the designer never serializes a value; only the height it
            // sets is kept.
            get => null;
            set
            {
                // Only takes effect at design time; at run time the assignment is ignored.
                if (value != null && DesignMode)
                {
                    Height = value.Height + 10;
                }
            }
        }

        /// <summary>
        /// Adds an image to this <see cref="ImageBanner"/>.
        /// </summary>
        /// <param name="image">The image that will be added.</param>
        public void AddImage(Image image)
		{
			images.Add(image);
			Redraw();
		}

        /// <summary>
        /// Removes the first instance of the specified image.
        /// </summary>
        /// <param name="image">The image to remove.</param>
        public void RemoveImage(Image image)
		{
			images.Remove(image);
			Redraw();
		}

        /// <summary>
        /// Removes an image at a specified index.
        /// </summary>
        /// <param name="index">The index of the image.</param>
        public void RemoveImageAt(int index)
		{
			// An out-of-range index throws before any redraw happens.
			images.RemoveAt(index);
			Redraw();
		}

        /// <summary>
        /// Gets a <see cref="ReadOnlyCollection{Image}"/> of the <see cref="ImageBanner"/>.
        /// </summary>
		[Browsable(false)]
        public ReadOnlyCollection<Image> Images => new ReadOnlyCollection<Image>(images);

        /// <summary>
        /// Gets or sets the background image.
        /// </summary>
		[DefaultValue(null), Category("Appearance"), Description("Choose the background image")]
        public Image BackgroundImage
        {
            get => backgroundImage;
            set
            {
                backgroundImage = value;
                Redraw();
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="ImageBanner"/> background style.
        /// </summary>
		[DefaultValue(typeof(ImageBannerBackgroundStyle), "DefaultBackground"), Category("Design"), Description("Choose the design of the background of the ImageBanner")]
        public ImageBannerBackgroundStyle BackgroundStyle
        {
            get => backgroundStyle;
            set
            {
                backgroundStyle = value;
                Redraw();
            }
        }

        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
		[DefaultValue(typeof(Color), "248, 248, 248")]
        public override Color BackColor
        {
            get => backColor;
            set
            {
                base.BackColor = value;
                backColor = value;
                Redraw();
            }
        }
        /// <summary>
        /// Gets or sets the border color.
        /// </summary>
		[DefaultValue(typeof(Color), "210, 210, 210")]
        public Color BorderColor
        {
            get => borderColor;
            set
            {
                borderColor = value; Redraw();
            }
        }

        /// <summary>
        /// Gets or sets the alignment of the images.
        /// </summary>
		[DefaultValue(typeof(ImageAlign), "Center")]
        public ImageAlign ImageAlign
        {
            get => imageAlign;
            set
            {
                imageAlign = value; Redraw();
            }
        }
    }
}
