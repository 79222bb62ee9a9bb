/*
 * Extension helpers that build resized icons through the Icon(Icon, Size) constructor and turn an
 * image into an icon through a bitmap's HICON.
 */
using System.Drawing;

namespace BeldeRex.Imaging;

public static class IconTools {
    public static Icon Resize(this Icon original, Size size)
        => new(original, size);

    public static Icon Resize(this Icon original, int width, int height)
        => Resize(original, new Size(width, height));

    /// <summary>
    /// Large gives 32x32; every other value gives 16x16.
    /// </summary>
    public static Icon Resize(this Icon original, IconSize iconSize) {
        var size = iconSize == IconSize.Large
            ? new Size(32, 32)
            : new Size(16, 16);

        return Resize(original, size);
    }

    public static Icon ImageToIcon(Image sourceImage) {
        // The icon is built from the handle of this temporary bitmap copy, which is disposed when
        // the method returns.
        using var sourceBitmap = new Bitmap(sourceImage);
        return Icon.FromHandle(sourceBitmap.GetHicon());
    }
}
