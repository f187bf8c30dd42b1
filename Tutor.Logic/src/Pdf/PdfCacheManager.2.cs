/*
 * Renders PDF pages to JPEG files in the local cache and reads them back as bitmaps. Page
 * thumbnails are rendered in the background at DPI-scaled small and optional large sizes. Viewer
 * images are rendered for every page at a fixed size. Thumbnails can also be captured from an
 * on-screen WPF grid. SaveImage is the one write path for all of them, and it keeps an existing
 * file unless refresh is set. GetImageBitmap serves the renderer's page cache, which
 * PdfDocumentRenderer both reads and fills.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Controls;
using Amib.Threading;
using PdfiumViewer;
using Tutor.Foundation.File.Simple;
using Tutor.Foundation.ThreadManager;
using Tutor.Foundation.Util;
using Tutor.Foundation.Util.Extension;
using Logger = Tutor.Foundation.Util.Logger;

namespace Tutor.Logic.Pdf
{
    public class PdfCacheManager
    {
        /// <summary>
        /// 缩略图大小
        /// </summary>
        private const int SmallThumbWidth = 173;
        private const int SmallThumbHeight = 130;

        /// <summary>
        /// 缩略图大小(用于热区和画笔跟随缩放功能)
        /// </summary>
        private const int LargeThumbWidth = 545;
        private const int LargeThumbHeight = 409;

        /// <summary>
        /// 查看器用的Image大小
        /// </summary>
        private const int ViwerImageWidth = 1173;
        private const int ViwerImageHeight = 880;

        /// <summary>
        /// Thumbnail的获取全部使用DPI对应的值保存
        /// 使用时，使用反DPI获得缓存的Thumbnail
        /// </summary>
        public static void SaveThumb(string file, List<KeynotePageResource> pages, int episodeId, bool refresh)
        {
            if (pages == null)
            {
                return;
            }
            // Rendering runs on the shared background group at below-normal priority, so this
            // returns before any thumbnail exists and failures reach only the log.
            SmartThreadPoolManager.BackgroundWorkItemGroup.QueueWorkItem(() =>
            {
                foreach (var keynotePageResource in pages)
                {
                    // The PDF is reopened for every page rather than once per batch, so each page
                    // renders from a fresh document.
                    using (var document = PdfDocument.Load(file))
                    {
                        using (var image = document.Render(keynotePageResource.ResourceIndex, (int)(DpiUtils.GetScaledWidth(SmallThumbWidth)), (int)(DpiUtils.GetScaledHeight(SmallThumbHeight)), (float)DpiUtils.DpiX, (float)DpiUtils.DpiY, PdfRenderFlags.None))
                        {
                            SaveImage(image, FileHelper.GetPdfThumbnailCache(episodeId, keynotePageResource.Id), refresh);
                            // Large thumbnails are made only for pages that ask for them, at
                            // 545x409 before DPI scaling.
                            if (keynotePageResource.LargeThumbnail)
                            {
                                using (var largeImage = document.Render(keynotePageResource.ResourceIndex, (int)(DpiUtils.GetScaledWidth(LargeThumbWidth)), (int)(DpiUtils.GetScaledHeight(LargeThumbHeight)), (float)DpiUtils.DpiX, (float)DpiUtils.DpiY, PdfRenderFlags.None))
                                {
                                    SaveImage(largeImage, FileHelper.GetPdfLargeThumbnailCache(episodeId, keynotePageResource.Id), refresh);
                                }
                            }
                        }
                    }
                }
            }, WorkItemPriority.BelowNormal);
        }

        /// <summary>
        /// 缓存pdf的每页超清图片
        /// </summary>
        /// <returns>pdf页数</returns>
        public static int SaveViwerImages(string resoueceId, string file)
        {
            using (var document = PdfDocument.Load(file))
            {
                for (var i = 0; i < document.PageCount; i++)
                {
                    // The pixel size is fixed at 1173x880 and only the DPI varies, unlike the
                    // thumbnails, whose size is scaled too.
                    using (var image = document.Render(i, ViwerImageWidth, ViwerImageHeight, (float)DpiUtils.DpiX, (float)DpiUtils.DpiY, PdfRenderFlags.None))
                    {
                        if (!SaveImage(image, FileHelper.GetPdfViewerImageCache(resoueceId, i), false))
                        {
                            // The first failed save returns 0 pages, but images already written
                            // for earlier pages stay on disk.
                            return 0;
                        }
                    }
                }
                return document.PageCount;
            }
        }

        /// <summary>
        /// 本地保存缩略图
        /// </summary>
        /// <param name="pdfContentGrid">内容容器</param>
        /// <param name="episodeId">当前科目id</param>
        /// <param name="pageId">当前页码id</param>
        /// <param name="isLarge">缓存类型</param>
        public static void StoreThumbnail(Grid pdfContentGrid, int episodeId, int pageId, bool isLarge)
        {
            int actualWidth = (int)pdfContentGrid.ActualWidth;
            int actualHeight = (int)pdfContentGrid.ActualHeight;

            // A grid that has not been laid out yet has zero size, and nothing is saved then.
            if (actualWidth <= 0 || actualHeight <= 0)
            {
                return;
            }

            var thumbWidth = isLarge ? LargeThumbWidth : SmallThumbWidth;
            var thumbHeight = isLarge ? LargeThumbHeight : SmallThumbHeight;
            // These sizes are not DPI-scaled, unlike those in SaveThumb, and refresh is forced so
            // the captured view replaces any rendered thumbnail.
            var cachePath = isLarge ? FileHelper.GetPdfLargeThumbnailCache(episodeId, pageId) : FileHelper.GetPdfThumbnailCache(episodeId, pageId);

            using (var memoryStream = new MemoryStream())
            {
                // 对Bitmap压缩
                pdfContentGrid.SaveResizedJpegBitmapToStream(thumbWidth, thumbHeight, memoryStream);

                // The JPEG bytes are decoded back into an Image so they can go through SaveImage's
                // common write path.
                using (var image = System.Drawing.Image.FromStream(memoryStream))
                {
                    SaveImage(image, cachePath, true);
                }
            }
        }

        /// <summary>
        /// 保存图片
        /// </summary>
        /// <param name="image">要保存的图片</param>
        public static bool SaveImage(System.Drawing.Image image, string file, bool refresh)
        {
            // With refresh false, an existing file counts as saved, so callers cannot tell a
            // reused file from a fresh write.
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
                // Write errors are logged and turned into false, so callers such as
                // SaveViwerImages can stop early.
                Logger.CommonLogger.Warn(e, "SaveThumb");
                return false;
            }

        }

        public static System.Drawing.Image GetImageBitmap(string resourceId, int pageIdex)
        {
            var imageFile = FileHelper.GetPdfImageCache(resourceId, pageIdex);
            if (imageFile == null || !File.Exists(imageFile))
            {
                return null;
            }
            try
            {
                Bitmap bitmap;
                // The image is copied into a new Bitmap so the file-backed one, which keeps the
                // file open, can be disposed at once; the caller owns the returned copy.
                using (var origin = new Bitmap(imageFile))
                {
                    bitmap = new Bitmap(origin);
                }
                return bitmap;
            }
            catch (Exception e)
            {
                Logger.CommonLogger.Error(e);
                return null;
            }
        }
    }
}
