/*
 * Tests Sprite frame lookup and stepping on a small generated sheet, and ImageTools monochrome
 * conversion of a marshalled image.
 */
using BeldeRex.Imaging;
using BeldeRex.Windows.Imaging;
using Xunit;

namespace BeldeRex.QuickSQL.Tests.Library;

public class ImagingTests
{
    /// <summary>
    /// A sheet of 4 by 4 frames, 3 columns wide and 2 rows high; each frame has its own colour.
    /// </summary>
    private static Bitmap Sheet()
    {
        var sheet = new Bitmap(12, 8);
        using var g = Graphics.FromImage(sheet);
        for (int row = 0; row < 2; row++)
            for (int column = 0; column < 3; column++)
            {
                // The frame at zero-based row r and column c gets red r*100 and green c*100. For
                // example, row 1, column 2 is (100, 200, 50).
                using var brush = new SolidBrush(Color.FromArgb(255, row * 100, column * 100, 50));
                g.FillRectangle(brush, column * 4, row * 4, 4, 4);
            }
        return sheet;
    }

    [Fact]
    public void SpriteFrameIsTakenByRowAndColumnOfTheSheet()
    {
        using var sheet = Sheet();
        var sprite = new Sprite(sheet, new Size(4, 4));

        // The expected colour is that of zero-based row 1, column 2, so these arguments count from
        // one. A third row doesn't exist, which is why GetFrame(3, 1) throws.
        using var frame = (Bitmap)sprite.GetFrame(2, 3);

        Assert.Equal(Color.FromArgb(255, 100, 200, 50), frame.GetPixel(1, 1));
        Assert.Throws<ArgumentOutOfRangeException>(() => sprite.GetFrame(3, 1));
    }

    [Fact]
    public void VerticalSpriteWalksItsFramesAlongARowAndItsImagesDownTheSheet()
    {
        using var sheet = Sheet();
        // The vertical style steps frames across the three columns and images down the two rows.
        var sprite = new Sprite(sheet, new Size(4, 4)) { Style = SpriteStyle.Vertical };
        var frames = new List<int>();
        var images = new List<int>();

        for (int i = 0; i < 3; i++)
        {
            sprite.NextFrame(true);
            frames.Add(sprite.ActiveFrameIndex);
        }
        for (int i = 0; i < 2; i++)
        {
            sprite.NextImage(true);
            images.Add(sprite.ActiveImageIndex);
        }

        // After the last index the next step goes back to 0: frames go 1, 2, 0 and images 1, 0.
        Assert.Equal([1, 2, 0], frames);
        Assert.Equal([1, 0], images);
    }

    [Fact]
    public void MonochromeConversionTakesTheWholeMarshalledImage()
    {
        using var image = new Bitmap(4, 4);
        image.SetPixel(3, 0, Color.Red);
        byte[] bytes = ImageTools.MarshalImageToByteArray(image);

        byte[] monochrome = ImageTools.ConvertMarshalToMonochrome(bytes);

        // Same length as the input, so the whole buffer was converted.
        Assert.Equal(bytes.Length, monochrome.Length);
        Assert.Equal(255, monochrome[60]);
    }
}
