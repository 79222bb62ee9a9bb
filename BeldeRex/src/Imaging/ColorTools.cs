using System.Drawing;

namespace BeldeRex.Imaging;

public static class ColorTools {
    /// <summary>
    /// Picks the colour that reads best on <paramref name="background"/>: the dark colour on a
    /// light background, the light colour on a dark one. Brightness is the perceived luminance
    /// (0.299 R + 0.587 G + 0.114 B), so pure yellow gets the dark colour and pure blue the light.
    /// </summary>
    public static Color GetBrightnessColor(Color background, Color darkColor, Color lightColor)
        => 0.299 * background.R + 0.587 * background.G + 0.114 * background.B >= 128 ? darkColor : lightColor;
}
