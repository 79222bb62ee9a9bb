/*
 * Static drawing helpers for Windows Forms images: screen sampling, disabled and translucent
 * rendering, small drop-down arrows, rounded borders, aspect-ratio scaling, flag icons from bytes,
 * raw pixel export, and a colour histogram that feeds dominant-colour detection. The class keeps
 * no state between calls, and each method that returns a new image leaves that image to the caller
 * to dispose.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace BeldeRex.Windows.Imaging;

public static class ImageTools {
    /// <summary>
    /// Captures the whole screen that holds the point, then shifts the point into that capture; on
    /// a screen starting at X=1920, point (2000, 100) reads pixel (80, 100).
    /// </summary>
    public static Color GetColorFromPoint(Point point) {
        var s = Screen.FromPoint(point);
        using var bmp = new Bitmap(s.Bounds.Width, s.Bounds.Height, PixelFormat.Format32bppArgb);
        using var gfxScreenshot = Graphics.FromImage(bmp);

        gfxScreenshot.CopyFromScreen(s.Bounds.X, s.Bounds.Y, 0, 0, s.Bounds.Size, CopyPixelOperation.SourceCopy);

        return bmp.GetPixel(point.X - s.Bounds.X, point.Y - s.Bounds.Y);
    }

    public static Image ToDisabledImage(this Image image) {
        var bitmap = new Bitmap(image.Width, image.Height);
        using var g = Graphics.FromImage(bitmap);
        // Paints a greyed copy of the image onto a blank bitmap of the same size.
        ControlPaint.DrawImageDisabled(g, image, 0, 0, Color.Transparent);
        return bitmap;
    }

    public enum DropDownImageOrientation {
        Left,
        Right,
        Up,
        Down,
    }

    /// <summary>
    /// Passes the outer size on, so the 7x7 arrow is centred in a bitmap of that size.
    /// </summary>
    public static Image DropDownImage(Color color, DropDownImageOrientation orientation, int outerWidth, int outerHeight) => DropDownImage(color, orientation, new Size(outerWidth, outerHeight));

    /// <summary>
    /// Returns null for missing bytes; otherwise it returns a 16x16 bitmap with the decoded flag
    /// drawn unscaled.
    /// </summary>
    public static Image? LanguageImageFlag(byte[]? flagBytes) {
        if (flagBytes == null) {
            return null;
        }

        // Convert bytes to Bitmap image
        var image = (Bitmap)new ImageConverter().ConvertFrom(flagBytes);
        // Create a copy (unlocks image for resizing)
        var target = new Bitmap(16, 16, image.PixelFormat);
        target.MakeTransparent();
        // Draw the flag in the middle of the target
        Graphics.FromImage(target).DrawImageUnscaled(image, new Point(8 - image.Width / 2, 8 - image.Height / 2));

        return target;
    }

    /// <summary>
    /// Decodes encoded image bytes through ImageConverter, and null bytes give null instead of an
    /// exception.
    /// </summary>
    public static Image? FromBytes(byte[]? bytes)
        => bytes == null ? null : (Bitmap)new ImageConverter().ConvertFrom(bytes);

    /// <summary>
    /// Draws a 7x7 triangle pointing the given way, built from three shrinking lines plus the tip
    /// pixel at (3, 3).
    /// </summary>
    public static Image DropDownImage(Color color, DropDownImageOrientation orientation, Size? imageSize = default) {
        var bitmap = new Bitmap(7, 7);
        var g = Graphics.FromImage(bitmap);
        var pen = new Pen(color);

        switch (orientation) {
            case DropDownImageOrientation.Right:
                g.DrawLine(pen, 0, 0, 0, 6);
                g.DrawLine(pen, 1, 1, 1, 5);
                g.DrawLine(pen, 2, 2, 2, 4);
                break;
            case DropDownImageOrientation.Left:
                g.DrawLine(pen, 6, 0, 6, 6);
                g.DrawLine(pen, 5, 1, 5, 5);
                g.DrawLine(pen, 4, 2, 4, 4);
                break;
            case DropDownImageOrientation.Down:
                g.DrawLine(pen, 0, 0, 6, 0);
                g.DrawLine(pen, 1, 1, 5, 1);
                g.DrawLine(pen, 2, 2, 4, 2);
                break;
            case DropDownImageOrientation.Up:
                g.DrawLine(pen, 0, 6, 6, 6);
                g.DrawLine(pen, 1, 5, 5, 5);
                g.DrawLine(pen, 2, 4, 4, 4);
                break;
        }
        g.DrawLine(pen, 3, 3, 3, 3);

        g.FillRectangle(new SolidBrush(color), 3, 3, 1, 1);
        g.Flush();

        // Only sizes larger than 7 on both sides are centred; a 16x16 size puts a Right arrow at
        // (5, 5) and a Left arrow at (4, 5), while smaller sizes return the bare 7x7 bitmap.
        if (imageSize.HasValue && imageSize.Value.Width > 7 && imageSize.Value.Height > 7) {
            var target = new Bitmap(imageSize.Value.Width, imageSize.Value.Height);
            var ng = Graphics.FromImage(target);
            var left = (target.Width / 2) - (orientation == DropDownImageOrientation.Left ? 4 : 3);
            var top = (target.Height / 2) - 3;
            ng.DrawImage(bitmap, left, top);
            return target;
        }

        return bitmap;
    }

    /// <summary>
    /// Draws a rounded rectangle covering the whole bitmap, filled with fillColor (transparent when
    /// null) and outlined in color unless color is null.
    /// </summary>
    public static Image GetIconBorder(int width, int height, Color? color, Color? fillColor = default, int radius = 5) {
        var target = new Bitmap(width, height, PixelFormat.Format32bppPArgb);
        using var tg = Graphics.FromImage(target);

        tg.Clear(Color.Transparent);
        tg.InterpolationMode = InterpolationMode.High;
        tg.SmoothingMode = SmoothingMode.HighQuality;
        tg.DrawRoundedRectangle(new(0, 0, width, height), color, radius, new SolidBrush(fillColor ?? Color.Transparent));

        return target;
    }

    public static void DrawRoundedRectangle(this Graphics g, Rectangle rectangle, Color? borderColor = default, int radius = 5, params Brush[] fillBrushes) {
        // For other border styles, check Pen.Alignment.
        var borderPen = borderColor.HasValue ? new Pen(borderColor.Value) : null;

        // Store corner bounds
        var cornerWidth = rectangle.Width - 1;
        // cornerWidth and cornerHeight are one less than the size, so the right and bottom edges
        // fall inside the rectangle.
        var cornerHeight = rectangle.Height - 1;
        var top = rectangle.Y;
        var left = rectangle.X;

        // Create the path
        using var path = new GraphicsPath();
        // Top line
        path.AddLine(left + radius, top, left + cornerWidth - radius * 2, top);
        // Top-right corner
        path.AddArc(left + cornerWidth - radius * 2, top, radius * 2, radius * 2, 270, 90);
        // Right line
        path.AddLine(left + cornerWidth, top + radius, left + cornerWidth, top + cornerHeight - radius * 2);
        // Bottom-right corner
        path.AddArc(left + cornerWidth - radius * 2, top + cornerHeight - radius * 2, radius * 2, radius * 2, 0, 90);
        // Bottom line
        path.AddLine(left + cornerWidth - radius * 2, top + cornerHeight, left + radius, top + cornerHeight);
        // Bottom-left corner
        path.AddArc(left, top + cornerHeight - radius * 2, radius * 2, radius * 2, 90, 90);
        // Left line
        path.AddLine(left, top + cornerHeight - radius * 2, left, top + radius);
        // Top-left corner
        path.AddArc(left, top, radius * 2, radius * 2, 180, 90);
        // Close
        path.CloseFigure();

        // Brushes fill in the order given and null ones are skipped; the border is drawn last so
        // it stays on top.
        foreach (var brush in fillBrushes.Where(brush => brush != null)) {
            g.FillPath(brush!, path);
        }
        if (borderPen != null) {
            g.DrawPath(borderPen, path);
        }
    }

    /// <summary>
    /// Gets the accurate size of the image (up to MaxSize) to scale the image
    /// to match the given size while respecting its aspect ratio.
    /// </summary>
    /// <param name="image">Image to scale.</param>
    /// <param name="maxSize">Maximum size.</param>
    /// <returns><see cref="Size"/> result calculated.</returns>
    public static Size GetScaleSize(this Image image, Size maxSize)
        => GetImageScaleSize(image.Size, maxSize);

    /// <summary>
    /// Gets the accurate size of the image (up to MaxSize) to scale the image
    /// to match the given size while respecting its aspect ratio.
    /// </summary>
    /// <param name="imageSize">Image to scale.</param>
    /// <param name="maxSize">Maximum size.</param>
    /// <returns><see cref="Size"/> result calculated.</returns>
    public static Size GetImageScaleSize(Size imageSize, Size maxSize) {
        // Uses the smaller ratio so both sides fit: 400x200 into 100x100 gives a ratio of 0.25 and
        // a size of 100x50. Small images scale up, so 50x25 becomes 100x50.
        var ratioX = (double)maxSize.Width / imageSize.Width;
        var ratioY = (double)maxSize.Height / imageSize.Height;
        var ratio = Math.Min(ratioX, ratioY);

        var newWidth = (int)(imageSize.Width * ratio);
        var newHeight = (int)(imageSize.Height * ratio);

        return newWidth < 0 || newHeight < 0
            ? Size.Empty
            : new Size(newWidth, newHeight);
    }

    /// <summary>
    /// Scales only the alpha channel; a percentage of 50 multiplies every pixel's alpha by 0.5 when
    /// the attributes are passed to DrawImage.
    /// </summary>
    public static ImageAttributes MakeAlpha(int percentage) {
        var attributes = new ImageAttributes();
        var alpha = percentage / (float)100;

        ColorMatrix cm = new(new float[][]{
            new float[]{1, 0,  0,  0,  0},
            new float[]{0,  1,  0,  0,  0},
            new float[]{0,  0,  1,  0,  0},
            new float[]{0,  0,  0,  alpha,  0},
            new float[]{0,  0,  0,  0,  1}});
        attributes.SetColorMatrix(cm, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
        return attributes;
    }

    public static byte[] MarshalImageToByteArray(Image image) {
        if (image == null) {
            throw new ArgumentNullException(nameof(image), "Specified image is null");
        }
        using Bitmap bitmap = new(image);
        const PixelFormat pixelFormat = PixelFormat.Format32bppArgb;
        // Rows of a 32bpp bitmap are exactly width*4 bytes, so the locked data is one block copied
        // in a single call; a 10x10 image gives 400 bytes.
        byte[] bytes = new byte[image.Width * image.Height * 4];
        BitmapData bitmapData = bitmap.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.ReadOnly, pixelFormat);
        System.Runtime.InteropServices.Marshal.Copy(bitmapData.Scan0, bytes, 0, bytes.Length);
        bitmap.UnlockBits(bitmapData);
        return bytes;
    }

    public static byte[] ConvertMarshalToMonochrome(byte[] bitmap) {
        var monochrome = new byte[bitmap.LongLength];
        // Writes the source bytes into every fourth slot of the result, over the array's length.
        for (int i = 0; i < bitmap.Length; i += 4) {
            monochrome[i] = bitmap[i / 4];
        }
        return monochrome;
    }

    public static IDictionary<int, long> GetColorArgbCount(this Image image) {
        int width = image.Width;
        int height = image.Height;

        Bitmap inputBitmap;
        // Only images over 200 pixels on both sides are scaled to 200x200, which caps the scan at
        // 40,000 GetPixel calls; other images are counted at full size.
        if (width > 200 && height > 200) {
            inputBitmap = new(image, 200, 200);
            width = 200;
            height = 200;
        } else {
            inputBitmap = new(image);
        }

        Dictionary<int, long> dictionary = new();

        for (int x = 0; x < width; x++) {
            for (int y = 0; y < height; y++) {
                // Get color of pixel
                var key = inputBitmap.GetPixel(x, y).ToArgb();

                // Add active color to dictionary
                if (dictionary.ContainsKey(key)) {
                    dictionary[key]++;
                } else {
                    dictionary.Add(key, 1);
                }
            }
        }
        inputBitmap.Dispose();

        return dictionary;
    }

    public static Color GetDominantColor(this Image image) {
        var dictionary = GetColorArgbCount(new Bitmap(image)).OrderByDescending(x => x.Value)
            .Take(5).ToDictionary(key => key.Key, value => value.Value);

        // Keeps the five most frequent colours. When white ranks first the runner-up is returned,
        // and if there is no runner-up the default key 0 is used.
        return Color.FromArgb(dictionary.Keys.FirstOrDefault() == Color.White.ToArgb()
            ? dictionary.Skip(1).FirstOrDefault().Key
            : dictionary.FirstOrDefault().Key);

    }
}
