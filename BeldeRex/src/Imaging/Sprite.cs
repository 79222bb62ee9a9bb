/*
 * Cuts a sprite sheet into equal frames and tracks which frame is shown. The sheet is a grid of
 * FrameSize cells. Style decides whether rows or columns are the images and which axis holds each
 * image's frames. CountImages and CountFrames derive their counts from the grid, and GetFrame maps
 * an index to a cell. The navigation methods change ActiveImageIndex or ActiveFrameIndex and raise
 * Repaint, while the indexer copies one cell into a new bitmap.
 */
using System.Drawing;

namespace BeldeRex.Imaging;

public class Sprite {
    public event EventHandler? Repaint;
    public Image? BaseImage { get; set; }
    public Size FrameSize { get; set; }
    public SpriteStyle Style { get; set; }
    public int ActiveImageIndex { get; set; }
    public int ActiveFrameIndex { get; set; }
    /// <summary>
    /// Direction flag for BackAndForth playback, kept between NextFrame calls.
    /// </summary>
    private bool playingBackward;

    protected void InvokeRepaint()
        => Repaint?.Invoke(this, EventArgs.Empty);

    public virtual void PreviousImage() {
        if (CountImages() > 1 && ActiveImageIndex != 0) {
            ActiveImageIndex--;
            InvokeRepaint();
        }
    }

    public virtual void NextImage(bool autoReset = false) {
        var count = CountImages();
        if (count > 1 && ActiveImageIndex != count - 1) {
            ActiveImageIndex++;
            InvokeRepaint();
        } else if (autoReset && ActiveImageIndex == count - 1) {
            ActiveImageIndex = 0;
            InvokeRepaint();
        }
    }

    public virtual void PreviousFrame() {
        if (CountFrames() > 1 && ActiveFrameIndex != 0) {
            ActiveFrameIndex--;
            InvokeRepaint();
        }
    }

    /// <summary>
    /// Stops at the last frame unless autoReset is set, which wraps to frame 0; BackAndForth turns
    /// back at either end.
    /// </summary>
    public virtual void NextFrame(bool autoReset = false) {
        var count = CountFrames();
        if (Style == SpriteStyle.BackAndForth && count > 1) {
            // Turns at either end instead of wrapping, so the frames play forward, then backward.
            if (ActiveFrameIndex == count - 1 || ActiveFrameIndex == 0) {
                // At frame 0 the flag turns forward and at the last frame it turns backward, so
                // with 3 frames the index runs 0, 1, 2, 1, 0, 1.
                playingBackward = ActiveFrameIndex != 0;
            }
            ActiveFrameIndex += playingBackward ? -1 : 1;
            InvokeRepaint();
        } else if (count > 1 && ActiveFrameIndex != count - 1) {
            ActiveFrameIndex++;
            InvokeRepaint();
        } else if (autoReset && ActiveFrameIndex == count - 1) {
            ActiveFrameIndex = 0;
            InvokeRepaint();
        }
    }

    /// <summary>
    /// Vertical sheets hold one image per row and Horizontal sheets one image per column; an
    /// unknown style yields -1.
    /// </summary>
    public int CountImages() => Style switch {
        SpriteStyle.Vertical => CountFrameRows(),
        SpriteStyle.Horizontal => CountFrameColumns(),
        SpriteStyle.SingleHorizontal or SpriteStyle.SingleVertical or SpriteStyle.BackAndForth => 1,
        _ => -1
    };

    /// <summary>
    /// Frames run along the other axis, so a 128x64 Vertical sheet of 32x32 cells has 2 images of 4
    /// frames each.
    /// </summary>
    public int CountFrames() => Style switch {
        SpriteStyle.Horizontal or SpriteStyle.SingleHorizontal or SpriteStyle.BackAndForth => CountFrameRows(),
        SpriteStyle.Vertical or SpriteStyle.SingleVertical => CountFrameColumns(),
        _ => -1
    };

    public Sprite() {
        FrameSize = Size.Empty;
        Style = SpriteStyle.Vertical;
    }

    public Sprite(Image baseImage, Size frameSize)
        : this() {
        BaseImage = baseImage;
        FrameSize = frameSize;
    }

    /// <summary>
    /// Throws when no image or frame size is set; integer division drops any partial cell at the
    /// edge.
    /// </summary>
    public int CountFrameRows() {
        if (BaseImage == null || FrameSize.IsEmpty) {
            throw new NullReferenceException();
        }

        return BaseImage.Height / FrameSize.Height;
    }

    public int CountFrameColumns() {
        if (BaseImage == null || FrameSize.IsEmpty) {
            throw new NullReferenceException();
        }

        return BaseImage.Width / FrameSize.Width;
    }

    public Image this[int xIndex, int yIndex] {
        get {
            if (BaseImage == null || FrameSize.IsEmpty) {
                throw new NullReferenceException();
            }

            // The frame-sized bitmap starts as a scaled copy of the whole sheet, so it is cleared
            // before the single cell is drawn onto it.
            var bmp = new Bitmap(BaseImage, FrameSize);
            using var g = Graphics.FromImage(bmp);
            // Clear with transparent color
            g.Clear(Color.Transparent);
            g.DrawImage(BaseImage, new Rectangle(new Point(0, 0), FrameSize),
                GetFrameRectangle(xIndex, yIndex), GraphicsUnit.Pixel);

            return bmp;
        }
    }

    public Image ActiveFrame => this[ActiveFrameIndex, ActiveImageIndex];

    /// <summary>
    /// xIndex counts columns and yIndex counts rows, each multiplied by the frame size; an empty
    /// frame size gives an empty rectangle.
    /// </summary>
    protected Rectangle GetFrameRectangle(int xIndex, int yIndex) {
        if (FrameSize.IsEmpty) {
            return Rectangle.Empty;
        }

        var w = FrameSize.Width;
        var h = FrameSize.Height;

        var offsetX = w * xIndex;
        var offsetY = h * yIndex;

        return new Rectangle(offsetX, offsetY, w, h);
    }

    /// <summary>
    /// Row and column are 1-based here, unlike the 0-based indexer, so GetFrame(1, 1) is the
    /// top-left cell.
    /// </summary>
    public Image GetFrame(int row, int column) {
        if (row == 0 || row > CountFrameRows()) {
            throw new ArgumentOutOfRangeException(nameof(row));
        }

        if (column == 0 || column > CountFrameColumns()) {
            throw new ArgumentOutOfRangeException(nameof(column));
        }

        return this[column - 1, row - 1];
    }

    /// <summary>
    /// -1 selects the active frame. The index is placed on the frame axis of the current style, and
    /// an unknown style gives null.
    /// </summary>
    public Image GetFrame(int frame = -1) {
        if (frame == -1) {
            frame = ActiveFrameIndex;
        }

        return Style switch {
            SpriteStyle.SingleVertical => this[frame, 0],
            SpriteStyle.Vertical => this[frame, ActiveImageIndex],
            SpriteStyle.SingleHorizontal or SpriteStyle.BackAndForth => this[0, frame],
            SpriteStyle.Horizontal => this[ActiveImageIndex, frame],
            _ => null!
        };
    }
}
