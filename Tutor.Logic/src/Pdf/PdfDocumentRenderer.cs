/*
 * Renders pages of one slide document to frozen WPF images, with one renderer per file. RenderPage
 * runs the requested page on a shared static task runner and blocks until it is done. The page
 * comes from the disk cache when a large enough image is there; otherwise the file is reloaded and
 * the page is rendered, cached and copied into a WriteableBitmap. A continuation on the same
 * runner then pre-renders every other page into the cache, and failures surface as
 * PdfRenderException carrying a status code.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using PdfiumViewer;
using Tutor.Foundation.Const;
using Tutor.Foundation.File.Simple;
using Tutor.Foundation.Thread;
using Tutor.Foundation.Util;
using Tutor.Logic.RealTimeLog;

namespace Tutor.Logic.Pdf
{
    public class PdfDocumentRenderer : DispatcherObject
    {
        private const double PdfContentMaxWidth = 2560.0;
        private const double PdfContentMaxHeight = 1920.0;

        #region TaskRunner

        /// <summary>
        /// Created on first use and shared by every renderer, so work for all documents goes
        /// through one runner and its scheduler.
        /// </summary>
        private static readonly Lazy<SequenceTaskRunner> RunnerLazy = new Lazy<SequenceTaskRunner>();
        public static TaskRunnerBase TaskRunner => RunnerLazy.Value;
        #endregion

        /// <summary>
        /// Loaded only on a cache miss and set back to null after a failed conversion; the
        /// pre-render loop reads it, so nothing is pre-rendered while no page has been rendered
        /// from the file.
        /// </summary>
        private PdfDocument _pdfDocument;

        private string _pdfFileName;

        private static readonly BitmapSource Default4To3WhitePageBitmapSource;
        private static readonly BitmapSource Default16To9WhitePageBitmapSource;

        static PdfDocumentRenderer()
        {
            Default4To3WhitePageBitmapSource = ImageUtility.CreateWhitePageBitmapSource(4, 3, (float)DpiUtils.DpiX, (float)DpiUtils.DpiY);
            Default16To9WhitePageBitmapSource = ImageUtility.CreateWhitePageBitmapSource(16, 9, (float)DpiUtils.DpiX, (float)DpiUtils.DpiY);
        }

        public PdfDocumentRenderer(string filename)
        {
            _pdfFileName = filename;
        }

        /// <summary>
        /// Same fitting as the legacy renderer but with the area passed in, where non-positive
        /// sizes fall back to 2560 by 1920. Example: a 1024 by 768 page into a 1280 by 720 area has
        /// a ratio of 1.33, below 1.78, so width becomes 1280 and height becomes 768 × 1.25 = 960.
        /// </summary>
        private static void FitToKeynoteArea(ref double width, ref double height, double renderAreaWidth, double renderAreaHeight)
        {
            double srcAspectRatio = width / height;

            double realWidth = renderAreaWidth>0? renderAreaWidth: PdfContentMaxWidth;
            double realHeight = renderAreaHeight>0 ? renderAreaHeight : PdfContentMaxHeight;

            double tarAspectRatio = realWidth / realHeight;

            if(srcAspectRatio < tarAspectRatio)
            {
                height *= realWidth / width;
                width = realWidth;
            }
            else
            {
                width *= realHeight / height;
                height = realHeight;
            }
        }

        private static bool FitToWidthHeightRatio(double width, double height, double ratio)
        {
            return Math.Abs(width / height - ratio) < 0.01;
        }

        /// <summary>
        /// Reloads on every call while the file exists, disposing any document already open; a
        /// missing file or a load exception returns false.
        /// </summary>
        private bool LoadPdfIfNeeded()
        {
            try
            {
                if(File.Exists(_pdfFileName))
                {
                    Logger.CommonLogger.Info("Load Pdf: " + _pdfFileName);
                    _pdfDocument?.Dispose();
                    _pdfDocument = null;
                    _pdfDocument = PdfDocument.Load(_pdfFileName);
                    return true;
                }

                return false;
            }
            catch (Exception e)
            {
                Logger.CommonLogger.Warn(e, "Load Pdf");
                return false;
            }
        }

        /// <summary>
        /// Uses the same acceptance rule as the legacy cache check with the requested height: the
        /// cached image is used when its height plus 5 reaches that height or is already near 1920.
        /// </summary>
        private static BitmapImage GetValidBitmapImageFromCache(string resourceId, int index, double renderWidth, double renderHeight)
        {
            var bitmap = PdfCacheManager.GetImageBitmapImage(resourceId, index);
            if (bitmap == null)
            {
                return null;
            }

            var realHeight = (renderHeight > 0 ? renderHeight : 0);
            var bitmapHeight = bitmap.Height + 5;
            if (realHeight <= bitmapHeight || bitmapHeight >= PdfContentMaxHeight)
            {
                return bitmap;
            }

            return null;
        }

        /// <summary>
        /// 将bitmap缓存到本地，并返回bitmap对象
        /// </summary>
        /// <param name="resourceId"></param>
        /// <param name="index"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        private Bitmap RenderPdfToBitmap(string resourceId, int index, double width, double height)
        {
            // Width and height are scaled by DPI to get the pixel size, refresh is true so the
            // cache file is overwritten, and the caller owns the returned Bitmap.
            var image = _pdfDocument.Render(
                                        index,
                                       (int)(DpiUtils.GetScaledWidth(width)),
                                       (int)(DpiUtils.GetScaledHeight(height)),
                                       (float)DpiUtils.DpiX, (float)DpiUtils.DpiY,
                                       PdfRenderFlags.None);

            PdfCacheManager.SaveImage(image, FileHelper.GetPdfImageCache(resourceId, index), true);
            return image as Bitmap;
        }

        private BitmapSource RenderInstantly(string resourceId, int index, double renderWidth, double renderHeight)
        {
            #region Get Image
            try
            {
                // Any exception while reading the cache becomes ReadCacheFileError, while a
                // missing or too-small cached image just falls through to rendering.
                var inCacheBitmapImage = GetValidBitmapImageFromCache(resourceId, index, renderWidth, renderHeight);
                if (inCacheBitmapImage != null)
                {
                    return inCacheBitmapImage;
                }
            }
            catch (Exception e)
            {
                throw new PdfRenderException(PdfRenderStatusCode.ReadCacheFileError, e.ToString());
            }
            #endregion

            if (!LoadPdfIfNeeded())
            {
                throw new PdfRenderException(PdfRenderStatusCode.ReadPdfFileError, $"load file {_pdfFileName} failed");
            }

            if (_pdfDocument.PageSizes == null || index >= _pdfDocument.PageCount)
            {
                Logger.CommonLogger.Warn($"Render pdf - page not existed, index: {index}");
                throw new PdfRenderException(PdfRenderStatusCode.ReadPdfFileError, $"pdf page not exists, {index}:{_pdfDocument.PageCount}, {_pdfDocument.PageSizes}:{_pdfFileName}");
            }

            double width = _pdfDocument.PageSizes[index].Width;
            double height = _pdfDocument.PageSizes[index].Height;
            FitToKeynoteArea(ref width, ref height, renderWidth, renderHeight);

            try
            {
                using (var image = RenderPdfToBitmap(resourceId, index, width, height))
                {
                    // The WriteableBitmap gets the same DPI-scaled pixel size the page was
                    // rendered at, and freezing it lets threads other than the runner use it.
                    var result = new WriteableBitmap(
                        (int)DpiUtils.GetScaledWidth(width),
                        (int)DpiUtils.GetScaledHeight(height),
                        (float)DpiUtils.DpiX,
                        (float)DpiUtils.DpiY,
                        System.Windows.Media.PixelFormats.Bgra32, null);
                    ImageUtility.CopyFromBitmap(result, image);
                    result.Freeze();

                    return result;
                }
            }
            catch (Exception e)
            {
                Logger.CommonLogger.Warn(e, "render pdf");

                // Dropping the document after a conversion failure also leaves the pre-render loop
                // with no pages to render.
                _pdfDocument.Dispose();
                _pdfDocument = null;
                throw new PdfRenderException(PdfRenderStatusCode.ConvertBitMapError, e.ToString());
            }
        }

        public static BitmapSource RenderWhitePage(double renderAreaWidth, double renderAreaHeight)
        {
            double maxHeight = PdfContentMaxHeight;

            double width = renderAreaWidth > 0 ? renderAreaWidth : PdfContentMaxWidth;
            double height = renderAreaHeight > 0 ? renderAreaHeight : maxHeight;

            if (FitToWidthHeightRatio(width, height, 4.0 / 3.0))
            {
                return Default4To3WhitePageBitmapSource;
            }
            else if (FitToWidthHeightRatio(width, height, 16.0 / 9.0))
            {
                return Default16To9WhitePageBitmapSource;
            }
            else
            {
                // Any other ratio gets a new page on every call, sized to the truncated area.
                return ImageUtility.CreateWhitePageBitmapSource((int)width, (int)height, (float)DpiUtils.DpiX, (float)DpiUtils.DpiY);
            }
        }

        #region PreRenderAll

        public BitmapSource RenderPage(int index, string resourceId, double renderWidth, double renderHeight)
        {
            // The continuation is chained but not awaited, so RenderPage returns as soon as the
            // requested page is ready while the other pages keep rendering.
            var task0 = TaskRunner.RunAsync(() => RenderInstantly(resourceId, index, renderWidth, renderHeight));
            task0.ContinueWith(result =>
            {
                foreach (var realIndex in Enumerable.Range(0, _pdfDocument?.PageCount ?? 0))
                {
                    // The requested page is skipped only when it rendered successfully; all other
                    // pages are rendered and cached even if the requested one failed.
                    if(realIndex == index && result.Status == TaskStatus.RanToCompletion)
                    {
                        continue;
                    }
                    try
                    {
                        double width = _pdfDocument.PageSizes[realIndex].Width;
                        double height = _pdfDocument.PageSizes[realIndex].Height;
                        FitToKeynoteArea(ref width, ref height, renderWidth, renderHeight);
                        // Only the cache write matters here, so the bitmap is disposed at once; a
                        // failure on one page is logged as an event and the loop moves on.
                        RenderPdfToBitmap(resourceId, realIndex, width, height)?.Dispose();
                    }
                    catch (Exception)
                    {
                        RealTimeLogger.LogEvent("/debug/pdf/failed", new Dictionary<string, string>
                        {
                            ["filename"] = _pdfFileName,
                            ["pageNo"] = realIndex.ToString()
                        });
                    }
                }
            }, TaskRunner.Scheduler);
            try
            {
                return task0.Result;
            }
            catch (AggregateException aex)
            {
                // Unwraps the task's AggregateException so that callers catch the
                // PdfRenderException thrown by RenderInstantly.
                throw aex.InnerException;
            }
        }
        #endregion
    }
}
