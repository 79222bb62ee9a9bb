using System.Drawing;
using System.Windows.Forms;
using BeldeRex.Windows.Imaging;

namespace BeldeRex.QuickSQL.Engine;

/// <summary>
/// Helper methods for adding images to <see cref="ImageList"/>
/// </summary>
public static class ImageListHelper
{
    /// <summary>
    /// Adds an image to an <see cref="ImageList"/> with a specific key
    /// </summary>
    /// <param name="list"></param>
    /// <param name="key"></param>
    /// <param name="image"></param>
    public static void AddImage(this ImageList list, string key, Image image)
    {
        list.Images.Add(key, image);
    }
    /// <summary>
    /// Adds an image to an <see cref="ImageList"/> with a specific key
    /// </summary>
    /// <param name="list"></param>
    /// <param name="key"></param>
    /// <param name="imageBytes"></param>
    public static void AddImage(this ImageList list, string key, byte[] imageBytes)
    {
        // ImageTools.FromBytes decodes the bytes into an Image before it is added under the key.
        AddImage(list, key, ImageTools.FromBytes(imageBytes));
    }
    /// <summary>
    /// Adds an image to an <see cref="ImageList"/>
    /// </summary>
    /// <param name="list"></param>
    /// <param name="image"></param>
    public static void AddImage(this ImageList list, Image image)
    {
        list.Images.Add(image);
    }
    /// <summary>
    /// Adds an image to an <see cref="ImageList"/>
    /// </summary>
    /// <param name="list"></param>
    /// <param name="imageBytes"></param>
    public static void AddImage(this ImageList list, byte[] imageBytes)
    {
        // Without a key the image can be reached only by its index in the list.
        AddImage(list, ImageTools.FromBytes(imageBytes));
    }
}
