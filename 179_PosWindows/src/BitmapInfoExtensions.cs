/*
 * Copies a GDI+ bitmap's raw pixel rows into a BitmapInfo and back, keeping the bitmap's pixel
 * format and stride so no bytes are converted. Both directions lock the whole image, copy through
 * Scan0, and unlock in a finally.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using Syrator.Foundation;

namespace Pos.Windows
{
    /// <summary>
    /// Converts between the serializable BitmapInfo of the settings and images, and GDI+ bitmaps:
    /// the raw pixel rows are copied as they are, in the bitmap's own pixel format.
    /// </summary>
    public static class BitmapInfoExtensions
    {
        public static BitmapInfo ToBitmapInfo(this Bitmap bitmap)
        {
            var data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, bitmap.PixelFormat);
            try
            {
                // Stride can be negative for bottom-up images, so its absolute value sizes the
                // buffer; for example, width 10 at 24bpp pads 30 bytes to a stride of 32, giving
                // 32 times the height.
                var bytes = new byte[System.Math.Abs(data.Stride) * bitmap.Height];
                Marshal.Copy(data.Scan0, bytes, 0, bytes.Length);
                return new BitmapInfo(bitmap.Width, bitmap.Height, data.Stride, (int)bitmap.PixelFormat, bytes);
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
        }

        public static Bitmap ToBitmap(this BitmapInfo bitmapInfo)
        {
            var bitmap = new Bitmap(bitmapInfo.Width, bitmapInfo.Height, (PixelFormat)bitmapInfo.PixelFormat);
            var data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.WriteOnly, bitmap.PixelFormat);
            try
            {
                // The copy takes the smaller of the stored array and the new buffer, so a short
                // array fills only the leading rows and a long one is cut off.
                Marshal.Copy(bitmapInfo.RGBValues, 0, data.Scan0, System.Math.Min(bitmapInfo.RGBValues.Length, System.Math.Abs(data.Stride) * bitmap.Height));
            }
            finally
            {
                bitmap.UnlockBits(data);
            }

            return bitmap;
        }
    }
}
