/*
 * Renders keynote PDF pages to WPF bitmaps, preferring a cached JPEG of the page over a fresh
 * render. One PdfDocument is held in static state and is reopened only when a different file name
 * is requested. The render area set by RenderPage is also read by the white-page and cache-check
 * helpers. So RenderWhitePage uses the last area passed to RenderPage, or the 2560x1920 defaults
 * after Cleanup. A failed render disposes the document, and the next request reloads it from disk.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Media.Imaging;
using PdfiumViewer;
using Tutor.Foundation.File.Simple;
using Tutor.Foundation.Util;
using Logger = Tutor.Foundation.Util.Logger;

namespace Tutor.Logic.Pdf
{
    public static class PdfDocumentRenderer
    {
        private static PdfDocument _pdfDocument;
        private static string _pdfFileName;

        private const double PdfContentMaxWidth = 2560, PdfContentMaxHeight = 1920; // 最大width和height，宽高比例保持不变

        // 习题讲解PDF比例不能为4:3，预装功能要求为16:9
        private const double TutorialPdfContentMaxHeight = 1440;

        /// <summary>
        /// 配置PDF显示区域尺寸
        /// </summary>
        private static double _renderAreaWidth = -1, _renderAreaHeight = -1;

        /// <summary>
        /// make it a static bitmap for caching.
        /// </summary>
        private static readonly BitmapSource Default4To3WhitePageBitmapSource;
        private static readonly BitmapSource Default16To9WhitePageBitmapSource;
        /// <summary>
        /// Holds the most recent white page for an area ratio that is neither 4:3 nor 16:9; it is
        /// rebuilt whenever that ratio changes.
        /// </summary>
        private static BitmapSource whitePageBitmapSource;

        static PdfDocumentRenderer()
        {
            Default4To3WhitePageBitmapSource = ImageUtility.ToBitmapSource(ImageUtility.CreateWhitePage(4, 3));
            // Freezing makes the shared bitmaps read-only, which lets WPF use them across threads.
            Default4To3WhitePageBitmapSource.Freeze();
            Default16To9WhitePageBitmapSource = ImageUtility.ToBitmapSource(ImageUtility.CreateWhitePage(16, 9));
            Default16To9WhitePageBitmapSource.Freeze();
        }

        /// <summary>
        /// Scales the page so it covers the render area, matching the dimension in which it is
        /// relatively narrower. A 612x792 page in a 1600x900 area becomes 1600x2070.6, and a
        /// 1920x1080 page in a 1280x960 area becomes 1706.7x960.
        /// </summary>
        private static void FitToKeynoteArea(ref double width, ref double height)
        {
            double originalRatio = width / height;
            double renderWidth = _renderAreaWidth > 0 ? _renderAreaWidth : PdfContentMaxWidth;
            double renderHeight = _renderAreaHeight > 0 ? _renderAreaHeight : PdfContentMaxHeight;
            double renderRatio = renderWidth / renderHeight;

            if (originalRatio < renderRatio)
            {
                height = height * (renderWidth / width);
                width = renderWidth;
            }
            else
            {
                width = width * (renderHeight / height);
                height = renderHeight;
            }
        }

        /// <summary>
        /// 换课程时重新加载Pdf
        /// </summary>
        /// <param name="fileName"></param>
        private static bool LoadPdfIfNeeded(string fileName)
        {
            try
            {
                if (_pdfDocument == null)
                {
                    if (!File.Exists(fileName))
                    {
                        // A missing file is reported as a load failure without an exception being
                        // thrown.
                        return false;
                    }
                    Logger.CommonLogger.Info($"Load Pdf: {fileName}");
                    _pdfFileName = fileName;
                    _pdfDocument = PdfDocument.Load(fileName);
                    return true;
                }

                // The name is compared case-insensitively, so a path that differs only in letter
                // case reuses the loaded document.
                if (string.Compare(_pdfFileName, fileName, StringComparison.CurrentCultureIgnoreCase) != 0)
                {
                    Logger.CommonLogger.Info($"Load Pdf: {fileName}");
                    _pdfDocument?.Dispose();
                    _pdfDocument = null;
                    // The name is recorded before Load, so if Load throws, the document stays null
                    // and the next call goes through the first-load branch.
                    _pdfFileName = fileName;
                    _pdfDocument = PdfDocument.Load(fileName);
                    return true;
                }

                return true;
            }
            catch (Exception e)
            {
                Logger.CommonLogger.Warn(e, "Load Pdf");
                return false;
            }
        }

        /// <summary>
        /// 判断当前pdf页面中size是否可以按固定长宽比放置
        /// </summary>
        private static bool FitToWidthHeightRatio(double width, double height, double ratio)
        {
            // Ratios within 0.01 count as equal. For example, 1366/768 = 1.7786 is taken as 16:9,
            // which is 1.7778.
            return Math.Abs(width / height - ratio) < 0.01;
        }

        /// <summary>
        /// 非首次打开发起直接去拿bmp节约时间
        /// </summary>
        private static Image GetValidBitmapFromCache(string resourceId, int index)
        {
            var image = PdfCacheManager.GetImageBitmap(resourceId, index);
            if (image == null)
            {
                return null;
            }
            // With no render area set, renderHeight is 0 and any cached image is accepted.
            double renderHeight = _renderAreaHeight > 0 ? _renderAreaHeight : 0;
            var imageHeight = image.Height + 5;

            // A cached image is kept if it is within 5 pixels of the area height or at least 1920
            // tall. With an area height of 900, an 880-pixel image (885 after the margin) is
            // rejected so the page is rendered again.
            if (renderHeight <= imageHeight || (imageHeight >= PdfContentMaxHeight))
            {
                return image;
            }

            // The rejected bitmap is disposed here because the caller never receives it.
            image.Dispose();
            return null;
        }

        /// <summary>
        /// Render a white page.
        /// </summary>
        /// <returns>Bitmap source of the pdf page.</returns>
        public static BitmapSource RenderWhitePage(bool isTutorial = false)
        {
            double blankImageHeight = PdfContentMaxHeight;
            // 如果是预装的讲解，有动画效果的应用比例为16:9
            if (isTutorial) blankImageHeight = TutorialPdfContentMaxHeight;

            double renderWidth = _renderAreaWidth > 0 ? _renderAreaWidth : PdfContentMaxWidth;
            double renderHeight = _renderAreaHeight > 0 ? _renderAreaHeight : blankImageHeight;

            if (FitToWidthHeightRatio(renderWidth, renderHeight, 4.0 / 3))
            {
                return Default4To3WhitePageBitmapSource;
            }
            else if (FitToWidthHeightRatio(renderWidth, renderHeight, 16.0 / 9))
            {
                return Default16To9WhitePageBitmapSource;
            }
            else
            {
                if (whitePageBitmapSource == null ||
                    !FitToWidthHeightRatio(renderWidth, renderHeight,
                        whitePageBitmapSource.Width / whitePageBitmapSource.Height))
                {
                    whitePageBitmapSource = ImageUtility.ToBitmapSource(ImageUtility.CreateWhitePage(renderWidth, renderHeight));
                    whitePageBitmapSource.Freeze();
                }

                return whitePageBitmapSource;
            }
        }

        public static BitmapSource RenderPage(string fileName, int index, string resourceId, double renderWidth, double renderHeight, out PdfRenderStatusCode code)
        {
            // The area is stored before the cache check, because GetValidBitmapFromCache and later
            // RenderWhitePage calls read it.
            _renderAreaWidth = renderWidth;
            _renderAreaHeight = renderHeight;

            //非首次打开发起直接去拿bmp节约时间
            using (var cacheBitmap = GetValidBitmapFromCache(resourceId, index))
            {
                if (cacheBitmap != null)
                {
                    code = PdfRenderStatusCode.Success;
                    return ImageUtility.ToBitmapSource(cacheBitmap as Bitmap);
                }
            }

            if (!LoadPdfIfNeeded(fileName))
            {
                code = PdfRenderStatusCode.ReadCacheFileError;
                return null;
            }

            // A page index past the end is reported as a read error, not as an exception.
            if (_pdfDocument.PageSizes == null || index >= _pdfDocument.PageCount)
            {
                Logger.CommonLogger.Warn($"Render pdf - page not existed, index: {index}");
                code = PdfRenderStatusCode.ReadCacheFileError;
                return null;
            }

            double pageWidth = _pdfDocument.PageSizes[index].Width;
            double pageHeight = _pdfDocument.PageSizes[index].Height;

            FitToKeynoteArea(ref pageWidth, ref pageHeight);
            try
            {
                // The fitted size is scaled for DPI, so the rendered bitmap has the pixel size the
                // screen needs.
                using (var image =
                    _pdfDocument.Render(index,
                        (int)DpiUtils.GetScaledWidth(pageWidth), (int)DpiUtils.GetScaledHeight(pageHeight),
                        (float)DpiUtils.DpiX, (float)DpiUtils.DpiY, PdfRenderFlags.None))
                {
                    // With refresh false, an existing cache file for this page is kept rather than
                    // overwritten.
                    PdfCacheManager.SaveImage(image, FileHelper.GetPdfImageCache(resourceId, index), false);
                    code = PdfRenderStatusCode.Success;
                    return ImageUtility.ToBitmapSource(image as Bitmap);
                }
            }
            catch (Exception e)
            {
                // 遇到这个问题, 是因为用Blind Mode 切换课件导致的, PDFIUM这个库没有对多线程的处理, 因此有问题的样子
                Logger.CommonLogger.Warn(e, "render pdf");
                // The broken document is dropped, so the next RenderPage call reloads the file
                // from scratch.
                _pdfDocument.Dispose();
                _pdfDocument = null;
                code = PdfRenderStatusCode.ReadCacheFileError;
                return null;
            }
        }

        public static void Cleanup()
        {
            if (_pdfDocument != null)
            {
                _pdfDocument.Dispose();
                _pdfDocument = null;
            }

            // Resetting the area to -1 makes the next white page or fit use the default maximum
            // size.
            _renderAreaHeight = -1;
            _renderAreaWidth = -1;
        }
    }
}
