/*
 * Resizes a bitmap so it fits within a maximum width and height while keeping its aspect ratio.
 */
namespace Pos.Utilities
{
    using System;
    using System.Drawing;

    /// <summary>
    /// Defines a set of utility methods for working with images.
    /// </summary>
    public static class ImageHelper
    {
        #region Public Methods

        /// <summary>
        /// Scales an image to specific size.
        /// </summary>
        public static Bitmap ScaleImage(Bitmap image, int maximumWidth, int maximumHeight)
        {
            var ratioX = (double)maximumWidth / image.Width;
            var ratioY = (double)maximumHeight / image.Height;
            // The smaller ratio makes the limiting side fit. For example, 800x600 within 400x400
            // gives ratios 0.5 and about 0.67, so 0.5 is used and the result is 400x300. Smaller
            // images are enlarged the same way.
            var ratio = Math.Min(ratioX, ratioY);

            // The cast drops fractions. A width or height that becomes zero makes the Bitmap
            // constructor throw.
            var newWidth = (int)(image.Width * ratio);
            var newHeight = (int)(image.Height * ratio);

            var newImage = new Bitmap(newWidth, newHeight);
            var graphics = Graphics.FromImage(newImage);
            graphics.DrawImage(image, 0, 0, newWidth, newHeight);

            return newImage;
        }

        #endregion
    }
}
