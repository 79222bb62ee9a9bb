using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace BeldeRex.Imaging 
{
    public class Base64ImageTools
    {
        /// <summary>
        /// Convert Image to Base64 String
        /// </summary>
        public static string ImageToBase64(Image img, ImageFormat? format = null)
        {
            if (img == null)
            {
                throw new ArgumentNullException(nameof(img));
            }

            using MemoryStream ms = new MemoryStream();
            // Without a format the image's own raw format is used, or PNG for a bitmap made in
            // memory, whose raw format has no encoder.
            img.Save(ms, format ?? (img.RawFormat.Equals(ImageFormat.MemoryBmp) ? ImageFormat.Png : img.RawFormat));
            
            return Convert.ToBase64String(ms.ToArray());
        }

        /// <summary>
        /// Convert Base64 String to Image
        /// </summary>
        public static Image Base64ToImage(string base64)
        {
            // Empty or whitespace text is rejected before decoding.
            if (string.IsNullOrWhiteSpace(base64))
            {
                throw new ArgumentNullException(nameof(base64));
            }

            // Throws FormatException for text that is not valid Base64.
            byte[]? imageBytes = Convert.FromBase64String(base64);

            return (Bitmap)new ImageConverter().ConvertFrom(imageBytes);
        }
    }
}
