/*
 * Reads and writes the on-disk JPEG caches for slide pages: full rendered pages, small and large
 * thumbnails, and fixed-size viewer images. Thumbnails come either from rendering the document in
 * the background or from a snapshot of the on-screen page grid. Every write goes through
 * SaveImage, which skips an existing file unless told to refresh. The two readers return copies
 * that no longer hold the file open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using PdfiumViewer;
using Tutor.Foundation.File.Simple;
using Tutor.Foundation.ThreadManager;
using Tutor.Foundation.Util;
using Tutor.Foundation.Util.Extension;
using Amib.Threading;
using Image = System.Drawing.Image;

namespace Tutor.Logic.Pdf
{
    public class PdfCacheManager
    {
        /// <summary>
        /// Thumbnails are scaled by the current DPI before rendering, while viewer images are
        /// rendered at these pixel sizes directly.
        /// </summary>
        private const int SmallThumbWidth = 173;

        private const int SmallThumbHeight = 130;

        private const int LargeThumbWidth = 545;

        private const int LargeThumbHeight = 409;

        private const int ViwerImageWidth = 1173;

        private const int ViwerImageHeight = 880;

        public static void SaveThumb(string file, List<KeynotePageResource> pages, int episodeId, bool refresh)
        {
            if (pages != null)
            {
                // Runs at below-normal priority on the shared background group, so the caller
                // returns before any thumbnail exists; the document is opened anew for each page.
                SmartThreadPoolManager.BackgroundWorkItemGroup.QueueWorkItem(() =>
                {
                    foreach (var page in pages)
                    {
                        using (var document = PdfDocument.Load(file))
                        {
                            using (var image = document.Render(page.ResourceIndex, (int)DpiUtils.GetScaledWidth(SmallThumbWidth), (int)DpiUtils.GetScaledHeight(SmallThumbHeight), (float)DpiUtils.DpiX, (float)DpiUtils.DpiY, PdfRenderFlags.None))
                            {
                                SaveImage(image, FileHelper.GetPdfThumbnailCache(episodeId, page.Id), refresh);
                                // Large thumbnails are made only for pages flagged LargeThumbnail,
                                // which KeynotePageResource sets for Ask and Introduce sections.
                                if (page.LargeThumbnail)
                                {
                                    using (var image2 = document.Render(page.ResourceIndex, (int)DpiUtils.GetScaledWidth(LargeThumbWidth), (int)DpiUtils.GetScaledHeight(LargeThumbHeight), (float)DpiUtils.DpiX, (float)DpiUtils.DpiY, PdfRenderFlags.None))
                                    {
                                        SaveImage(image2, FileHelper.GetPdfLargeThumbnailCache(episodeId, page.Id), refresh);
                                    }
                                }
                            }
                        }
                    }
                }, WorkItemPriority.BelowNormal);
            }
        }

        /// <summary>
        /// Returns the page count once every page is saved, or 0 as soon as one save fails, leaving
        /// the earlier pages on disk; an empty document also returns 0.
        /// </summary>
        public static int SaveViwerImages(string resoueceId, string file)
        {
            using (var document = PdfDocument.Load(file))
            {
                for (int i = 0; i < document.PageCount; i++)
                {
                    using (var image = document.Render(i, ViwerImageWidth, ViwerImageHeight, (float)DpiUtils.DpiX, (float)DpiUtils.DpiY, PdfRenderFlags.None))
                    {
                        if (!SaveImage(image, FileHelper.GetPdfViewerImageCache(resoueceId, i), false))
                        {
                            return 0;
                        }
                    }
                }

                return document.PageCount;
            }
        }

        public static void StoreThumbnail(Grid pdfContentGrid, int episodeId, int pageId, bool isLarge)
        {
            int actualWidth = (int)pdfContentGrid.ActualWidth;
            int actualHeight = (int)pdfContentGrid.ActualHeight;
            // A grid that has not been laid out yet has no size to capture, so nothing is stored.
            if (actualWidth <= 0 || actualHeight <= 0)
            {
                return;
            }

            int width = isLarge ? LargeThumbWidth : SmallThumbWidth;
            int height = isLarge ? LargeThumbHeight : SmallThumbHeight;
            string file = isLarge ? FileHelper.GetPdfLargeThumbnailCache(episodeId, pageId) : FileHelper.GetPdfThumbnailCache(episodeId, pageId);
            // The snapshot is encoded as JPEG into memory and decoded back so SaveImage can write
            // it; refresh is true, so an older thumbnail is replaced.
            using (MemoryStream stream = new MemoryStream())
            {
                pdfContentGrid.SaveResizedJpegBitmapToStream(width, height, stream);
                using (var bitmap = Image.FromStream(stream))
                {
                    SaveImage(bitmap, file, true);
                }
            }
        }

        public static bool SaveImage(Image image, string file, bool refresh)
        {
            // An existing file counts as success without being rewritten unless refresh is set;
            // the file is always written as JPEG, and a failed write is logged and returns false
            // instead of throwing.
            if (File.Exists(file) && !refresh)
            {
                return true;
            }

            try
            {
                image.Save(file, System.Drawing.Imaging.ImageFormat.Jpeg);
                return true;
            }
            catch (Exception e)
            {
                Logger.CommonLogger.Warn(e, "SaveThumb");
                return false;
            }
        }

        public static Image GetImageBitmap(string resourceId, int pageIdex)
        {
            var imagePath = FileHelper.GetPdfImageCache(resourceId, pageIdex);
            if (imagePath == null || !File.Exists(imagePath))
            {
                return null;
            }

            try
            {
                // The image is copied into a new Bitmap and the one read from the file is
                // disposed, so the file is not left locked; the caller owns the copy and must
                // dispose it.
                using (var img = new Bitmap(imagePath))
                {
                    return new Bitmap(img);
                }
            }
            catch (Exception e)
            {
                Logger.CommonLogger.Error(e);
                return null;
            }
        }

        public static BitmapImage GetImageBitmapImage(string resourceId, int pageIdex)
        {
            var imagePath = FileHelper.GetPdfImageCache(resourceId, pageIdex);
            if (imagePath == null || !File.Exists(imagePath))
            {
                return null;
            }

            try
            {
                using (var stream = File.OpenRead(imagePath))
                {
                    var bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    // OnLoad decodes the whole stream during EndInit, so the image stays usable
                    // after the stream closes; freezing lets other threads read it.
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.StreamSource = stream;
                    bitmap.EndInit();
                    bitmap.Freeze();

                    return bitmap;
                }
            }
            catch (Exception e)
            {
                Logger.CommonLogger.Error(e);
                return null;
            }
        }
    }
}
