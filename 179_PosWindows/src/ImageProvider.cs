/*
 * Fetches images by id through the client interface, makes sure each has a decoded bitmap, and
 * caches frozen WPF BitmapSource objects per id. GetImageAsBitmapSource looks in the cache under a
 * lock. On a miss it checks again under the lock, then loads through GetImage, converts, freezes
 * and stores the result. Client errors are shown in a message box and give null.
 */
using Pos.Windows.Exceptions;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Imaging;
using Pos.Windows;
using Syrator.Windows;

namespace Pos.Windows
{
    public class ImageProvider
    {
        private readonly Dictionary<int, BitmapSource> _bitmapSources = new Dictionary<int, BitmapSource>();
        private readonly object _lock = new object();
        private static ImageProvider _instance;

        /// <summary>
        /// The instance is created lazily without locking. The setter lets any instance, including
        /// a subclass that overrides GetImage, replace the default.
        /// </summary>
        public static ImageProvider Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ImageProvider();
                }

                return _instance;
            }
            set => _instance = value;
        }

        /// <summary>
        /// Decodes only when bytes exist and Bitmap is still null, so an already decoded image is
        /// left untouched.
        /// </summary>
        protected void CheckBitmap(Pos.Image image)
        {
            if (image != null && image.Bytes != null && image.Bitmap == null)
            {
                using (MemoryStream memoryStream = new MemoryStream(image.Bytes))
                {
                    image.Bitmap = new System.Drawing.Bitmap(memoryStream).ToBitmapInfo();
                }
            }
        }

        public virtual Pos.Image GetImage(int id, bool handleExceptions = true)
        {
            Pos.Image image = PosWindowsClient.ClientInterface.GetImage(id, 0, handleExceptions);
            CheckBitmap(image);

            return image;
        }

        public BitmapSource GetImageAsBitmapSource(int id)
        {
            // Id 0 returns null without a cache lookup or client call.
            if (id == 0)
            {
                return null;
            }

            try
            {
                BitmapSource bitmap;
                bool found;
                lock (_lock)
                {
                    found = _bitmapSources.TryGetValue(id, out bitmap);
                }

                if (!found)
                {
                    lock (_lock)
                    {
                        // Checked again because another thread may have added this id between the
                        // two locks.
                        if (!_bitmapSources.TryGetValue(id, out bitmap))
                        {
                            Pos.Image image = GetImage(id);

                            if (image == null)
                            {
                                // Null results are not cached, so a later call retries the fetch.
                                return null;
                            }

                            using (System.Drawing.Bitmap drawingBitmap = image.Bitmap.ToBitmap())
                            {
                                bitmap = ImageHelper.LoadBitmap(drawingBitmap);
                            }

                            if (bitmap == null)
                            {
                                return null;
                            }

                            // Freezing makes the bitmap read-only, so the cached copy can be
                            // shared across threads.
                            bitmap.Freeze();
                            _bitmapSources.Add(id, bitmap);
                        }
                        return bitmap;
                    }
                }
                return bitmap;
            }
            catch (ClientException ex)
            {
                // Only ClientException is handled here; other exceptions reach the caller.
                PosClientMessageBox.Show(ex.Message);
                return null;
            }
        }
    }
}
