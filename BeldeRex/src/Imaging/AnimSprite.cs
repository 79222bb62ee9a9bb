/*
 * Plays a sprite's frames on a timer. Start creates the System.Timers.Timer or changes its
 * interval, and each tick moves to the next frame with wrap-around, raising Repaint. Stop pauses
 * playback and Reset rewinds to frame 0. Start must run before Stop or Reset, because both use the
 * timer without a null check.
 */
using System.Drawing;
using System.Timers;

namespace BeldeRex.Imaging;

public class AnimSprite : Sprite, IDisposable {
    private System.Timers.Timer? frameTimer;

    public int Interval { get; private set; }

    public bool Enabled => frameTimer is { Enabled: true };

    public AnimSprite(Image image, Size frameSize) : base(image, frameSize) {
    }

    /// <summary>
    /// Frames are full-width strips stacked down the image, so a 16x64 image with height 16 gives
    /// four frames.
    /// </summary>
    public AnimSprite(Image image, int height) : this(image, new Size(image.Width, height)) {
        Style = SpriteStyle.SingleHorizontal;
    }

    /// <summary>
    /// Copies the base sprite's image, frame size and style, but not its active image or frame
    /// indices.
    /// </summary>
    public AnimSprite(Sprite baseSprite) : this(baseSprite.BaseImage!, baseSprite.FrameSize) {
        Style = baseSprite.Style;
    }

    public void Start(int interval = 80) {
        Interval = interval;
        if (frameTimer == null) {
            frameTimer = new System.Timers.Timer() {
                Interval = interval
            };
            // Elapsed fires on a thread-pool thread, so Repaint handlers run off the UI thread;
            // the lock keeps a tick from overlapping an earlier one or a Reset.
            frameTimer.Elapsed += (s, e) => {
                lock (frameTimer) {
                    NextFrame();
                }
            };
        } else {
            frameTimer.Interval = interval;
        }

        frameTimer.Start();
    }
    public void Stop() {
        frameTimer!.Stop();
    }

    public void NextFrame() {
        // Wraps to frame 0 after the last frame, so timer-driven playback loops.
        NextFrame(autoReset: true);
    }

    public void Reset() {
        lock (frameTimer!) {
            frameTimer.Stop();
            ActiveFrameIndex = 0;
        }

        InvokeRepaint();
    }

    public void Dispose() {
        frameTimer?.Stop();
        frameTimer?.Dispose();
        BaseImage = null;
    }
}
