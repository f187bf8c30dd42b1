/*
 * Renders one page of a slide document to a frozen WPF image, keeping shared static state so that
 * only one document is open at a time. RenderPage records the requested area size and first tries
 * the rendered-page cache on disk. On a miss it opens or reuses the document, scales the page to
 * the area, renders it at the current DPI and saves the result back to the cache. The stored area
 * size also drives RenderWhitePage, and Cleanup closes the document and forgets the size.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Media.Imaging;
using PdfiumViewer;
using Tutor.Foundation.Const;
using Tutor.Foundation.File.Simple;
using Tutor.Foundation.Util;
using Tutor.Logic.RealTimeLog;

namespace Tutor.Logic.Pdf
{
    public static class LegacyPdfDocumentRenderer
    {
        private const double PdfContentMaxWidth = 2560.0;
        private const double PdfContentMaxHeight = 1920.0;
        private const double TutorialPdfContentMaxHeight = 1440.0;

        private static PdfDocument _pdfDocument;

        private static string _pdfFileName;

        /// <summary>
        /// A negative value means no area has been set; RenderPage sets these on every call and
        /// Cleanup resets them to -1.
        /// </summary>
        static double _renderAreaWidth = -1.0;
        static double _renderAreaHeight = -1.0;

        private static readonly BitmapSource Default4To3WhitePageBitmapSource;
        private static readonly BitmapSource Default16To9WhitePageBitmapSource;

        static LegacyPdfDocumentRenderer()
        {
            Default4To3WhitePageBitmapSource = ImageUtility.ToBitmapSource(ImageUtility.CreateWhitePage(4.0, 3.0));
            Default4To3WhitePageBitmapSource.Freeze();

            Default16To9WhitePageBitmapSource = ImageUtility.ToBitmapSource(ImageUtility.CreateWhitePage(16.0, 9.0));
            Default16To9WhitePageBitmapSource.Freeze();
        }

        /// <summary>
        /// Scales the page so that one side matches the area exactly while the shape is kept. A
        /// page that is relatively narrower than the area takes the area's width, otherwise it
        /// takes the area's height, so the other side can exceed the area. Example: 800 by 600 into
        /// 1920 by 1080 gives a ratio of 1.33, below 1.78, so height becomes 600 × 2.4 = 1440 and
        /// width becomes 1920.
        /// </summary>
        static void FitToKeynoteArea(ref double width, ref double height)
        {
            double srcAspectRatio = width / height;

            double renderAreaWidth = _renderAreaWidth > 0 ? _renderAreaWidth : PdfContentMaxWidth;
            double renderAreaHeight = _renderAreaHeight > 0 ? _renderAreaHeight : PdfContentMaxHeight;

            double tarAspectRatio = renderAreaWidth / renderAreaHeight;

            if (srcAspectRatio < tarAspectRatio)
            {
                height *= renderAreaWidth / width;
                width = renderAreaWidth;
            }
            else
            {
                width *= renderAreaHeight / height;
                height = renderAreaHeight;
            }
        }

        private static bool LoadPdfIfNeeded(string fileName)
        {
            try
            {
                if (_pdfDocument == null)
                {
                    if (!File.Exists(fileName))
                    {
                        return false;
                    }

                    Logger.CommonLogger.Info("Load Pdf: " + fileName);
                    _pdfFileName = fileName;
                    _pdfDocument = PdfDocument.Load(fileName);
                    return true;
                }
                else
                {
                    // Names are compared ignoring case. The same name reuses the open document. A
                    // different name closes it and loads the new file without checking that it
                    // exists, so a missing file ends in the catch with no document open.
                    if (string.Compare(_pdfFileName, fileName, StringComparison.CurrentCultureIgnoreCase) != 0)
                    {
                        //filename changed
                        Logger.CommonLogger.Info("Load Pdf: " + fileName);
                        _pdfDocument?.Dispose();
                        _pdfDocument = null;

                        _pdfFileName = fileName;
                        _pdfDocument = PdfDocument.Load(fileName);

                        return true;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.CommonLogger.Warn(e, "Load Pdf");
                return false;
            }
        }

        /// <summary>
        /// Ratios within 0.01 count as equal, so 1280 by 720 (1.7778) matches 16:9 but 1000 by 500
        /// does not.
        /// </summary>
        private static bool FitToWidthHeightRatio(double width, double height, double ratio)
        {
            return Math.Abs(width / height - ratio) < 0.01;
        }

        /// <summary>
        /// A cached page is accepted if its pixel height plus a 5-pixel tolerance reaches the area
        /// height, or if it is already near the 1920 maximum. Example: an area height of 900
        /// accepts an 896-high file (901 ≥ 900) and rejects a 600-high one, which is then rendered
        /// again. With a non-positive area height the required height is 0, so any cached file is
        /// used.
        /// </summary>
        private static Image GetValidBitmapFromCache(string resourceId, int index)
        {
            var bitmap = PdfCacheManager.GetImageBitmap(resourceId, index);
            if (bitmap == null)
            {
                return null;
            }

            double realHeight = (_renderAreaHeight > 0 ? _renderAreaHeight : 0);
            var bitmapHeight = (double)bitmap.Height + 5;
            if (realHeight <= bitmapHeight || bitmapHeight >= PdfContentMaxHeight)
            {
                return bitmap;
            }

            bitmap.Dispose();
            return null;
        }

        static BitmapImage GetValidBitmapImageFromCache(string resourceId, int index)
        {
            var bitmap = PdfCacheManager.GetImageBitmapImage(resourceId, index);
            if (bitmap == null)
            {
                return null;
            }

            double realHeight = (_renderAreaHeight > 0 ? _renderAreaHeight : 0);
            double bitmapHeight = bitmap.Height + 5;
            if (realHeight <= bitmapHeight || bitmapHeight >= PdfContentMaxHeight)
            {
                return bitmap;
            }

            return null;
        }


        public static BitmapSource RenderWhitePage(bool isTutorial = false)
        {
            double pdfMaxHeight = PdfContentMaxHeight;
            if(isTutorial)
            {
                pdfMaxHeight = TutorialPdfContentMaxHeight;
            }

            // Without a set area the fallback is 2560 by 1920 (4:3), or 2560 by 1440 (16:9) for
            // tutorials, so both fallbacks use a prebuilt page.
            double width = _renderAreaWidth > 0 ? _renderAreaWidth : PdfContentMaxWidth;
            double height = _renderAreaHeight > 0 ? _renderAreaHeight : pdfMaxHeight;

            if (FitToWidthHeightRatio(width, height, 4.0/3.0))
            {
                return Default4To3WhitePageBitmapSource;
            }
            else if (FitToWidthHeightRatio(width, height, 16.0/9.0))
            {
                return Default16To9WhitePageBitmapSource;
            }
            else
            {
                // Any other ratio reuses the last page built and rebuilds it only when the area's
                // ratio differs from it by 0.01 or more.
                if (whitePageBitmapSource == null || !FitToWidthHeightRatio(width, height, whitePageBitmapSource.Width/ whitePageBitmapSource.Height))
                {
                    whitePageBitmapSource = ImageUtility.ToBitmapSource(ImageUtility.CreateWhitePage(width, height));
                    whitePageBitmapSource.Freeze();
                }

                return whitePageBitmapSource;
            }
        }
        static BitmapSource whitePageBitmapSource;


        public static BitmapSource RenderPage(string fileName, int index, string resourceId, double renderWidth, double renderHeight, out PdfRenderStatusCode code)
        {
            // Stored first because the cache check, the page fitting and later RenderWhitePage
            // calls all read these fields.
            _renderAreaWidth = renderWidth;
            _renderAreaHeight = renderHeight;

            using (var image = GetValidBitmapFromCache(resourceId, index))
            {
                if (image != null)
                {
                    code = PdfRenderStatusCode.Success;
                    var source = ImageUtility.ToBitmapSource(image as Bitmap);
                    source.Freeze();
                    return source;
                }
            }

            // A failure to open the document is reported with the same ReadCacheFileError code as
            // a missing page or a render failure.
            if (!LoadPdfIfNeeded(fileName))
            {
                code = PdfRenderStatusCode.ReadCacheFileError;
                return null;
            }

            if (_pdfDocument.PageSizes == null || index >= _pdfDocument.PageCount)
            {
                Logger.CommonLogger.Warn($"Render pdf - page not existed, index: {index}");
                code = PdfRenderStatusCode.ReadCacheFileError;
                return null;
            }

            double width = _pdfDocument.PageSizes[index].Width;
            double height = _pdfDocument.PageSizes[index].Height;
            FitToKeynoteArea(ref width, ref height);

            try
            {
                using (var image =
                    _pdfDocument.Render(
                        index,
                        (int)(DpiUtils.GetScaledWidth(width)),
                        (int)(DpiUtils.GetScaledHeight(height)),
                        (float)DpiUtils.DpiX, (float)DpiUtils.DpiY, PdfRenderFlags.None))
                {
                    // Refresh is false, so an existing cache file for this page is left as it is.
                    PdfCacheManager.SaveImage(image, FileHelper.GetPdfImageCache(resourceId, index), false);

                    code = PdfRenderStatusCode.Success;
                    var source = ImageUtility.ToBitmapSource(image as Bitmap);
                    source.Freeze();
                    return source;
                }
            }
            catch (Exception e)
            {
                Logger.CommonLogger.Warn(e, "render pdf");

                // The document is dropped after a render failure so that the next call loads it
                // afresh from disk.
                _pdfDocument.Dispose();
                _pdfDocument = null;
                code = PdfRenderStatusCode.ReadCacheFileError;
                return null;
            }
        }

        /// <summary>
        /// Closes the open document and resets the area so that later calls fall back to the
        /// default sizes.
        /// </summary>
        public static void Cleanup()
        {
            if (_pdfDocument != null)
            {
                _pdfDocument.Dispose();
                _pdfDocument = null;
            }

            _renderAreaHeight = -1;
            _renderAreaWidth = -1;
        }
    }
}
