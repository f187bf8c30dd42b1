/*
 * Drives the PDF keynote area of a lesson page. It reacts to keynote download completions and to
 * page-to and insert-page messages, finds the page in the parent's LessonRoomPageModel and renders
 * it into PdfContent; handlers run through UIHelper.RunInUIThread. For PDF pages, ShowPage sets
 * CurrentPageType, then PdfFileName, whose setter loads PdfDocument, then PageIndex, whose setter
 * renders. Rendering reads both the type and the document, so this order matters. Pages are scaled
 * to the keynote area size, or to 2560x1920 when it is unknown, and the GDI bitmap becomes a
 * frozen WPF BitmapSource.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using Tutor.Logic.Message;
using Tutor.Logic.Unit;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.LectureProto;
using Tutor.Foundation.Proto.LargeProto;
using Tutor.Student.MVVM.ViewModel;
using Tutor.Foundation.File.Simple;
using PdfiumViewer;
using static Tutor.Foundation.Util.Logger;
using Tutor.Foundation.Util;
using Tutor.Student.Logic.Model;
using System.Drawing;
using Tutor.Foundation.Const;
using Tutor.Logic.ViewModel;
using Tutor.Foundation.Data.Engine;
using Tutor.Foundation.NativeApi;

namespace Tutor.Student.MVVM.SubViewModel
{
    public class LessonPdfContentSubViewModel : TutorSubViewModel
    {
        /// <summary>
        /// These are the fallback render bounds used when the keynote area size is not known.
        /// </summary>
        private const double PdfContentMaxWidth = 2560;
        private const double PdfContentMaxHeight = 1920;

        /// <summary>
        /// They stay null until InitKeynoteAreaSize receives a value over 1 in magnitude for that
        /// side, or a caller sets them.
        /// </summary>
        public double? KeynoteAreaWidth { get; set; }
        public double? KeynoteAreaHeight { get; set; }

        public LessonPdfContentSubViewModel(TutorViewModel vm) : base(vm)
        {

        }

        #region Override

        public override void OnCompleteMessage(BaseMessage message)
        {
            // Only keynote-unit completions are taken and marked handled.
            if(message.UnitId == UnitId.KeynoteUnit)
            {
                UIHelper.RunInUIThread(new Action<BaseMessage>(OnKeynote), message);
                message.Handled = true;
            }
        }

        public override void OnUpdateMessage(UpdateMessage message)
        {
            // Messages without a ProtoTuple in Data1 are ignored. Each case's cast expects the
            // proto type that matches the command type.
            var tuple = message.Data1 as ProtoTuple;
            if(tuple == null) return;
            ProtoBuf.IExtensible proto = tuple.Proto;
            switch(message.CommandType)
            {
                case CommandType.LargePageTo:
                    UIHelper.RunInUIThread(new Action<PageToProto>(OnPageTo), (PageToProto)proto);
                    break;
                case CommandType.LargeInsertPageAfter:
                    UIHelper.RunInUIThread(new Action<InsertPageAfterProto>(OnInsertPageAfter), (InsertPageAfterProto)proto);
                    break;
            }
        }

        #endregion

        #region Message

        /// <summary>
        /// ExtraData is read as the downloaded file's path, and its file name is compared, ignoring
        /// case, with the ResourceId of the current page. On a match the page is shown. Without a
        /// match it returns early, unless the current page is image-and-text. So the loading
        /// indicator is cleared only for the current page's download or for a page that needs no
        /// PDF.
        /// </summary>
        private void OnKeynote(BaseMessage message)
        {
            var name = Path.GetFileName((message as HttpMessage).ExtraData?.ToString());
            var model = (ParentViewModel.DataModel as LessonRoomPageModel);
            var current = model?.Pages?.FirstOrDefault(p =>
                String.Equals(p.ResourceId, name, StringComparison.CurrentCultureIgnoreCase) &&
                p.Id == model.CurrentPageId);
            var o = model?.Pages?.FirstOrDefault(p => p.Id == model.CurrentPageId);
            if(current == null && o?.Type != (int)PageType.ImgAndText) return;
            if(current != null)
                ShowPage(current.Id);
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new LoadingMessage { IsBusy = false, Content = "DownloadKeynote" });
        }

        /// <summary>
        /// Returns true when the page can be shown now: image-and-text pages always, and PDF pages
        /// once the cached file exists. When it returns false for a known page, the file name and
        /// index were still set, so loading and rendering were already attempted.
        /// </summary>
        public bool ShowPage(int pageId)
        {
            var resourceId = String.Empty;
            var model = ParentViewModel.DataModel as LessonRoomPageModel;
            var page = model.Pages.FirstOrDefault(p => p.Id == pageId);
            if(page != null)
            {
                resourceId = page.ResourceId;
                // The type must be set before PageIndex, because the PageIndex setter chooses
                // between a white page and a PDF render from it.
                CurrentPageType = page.Type;
                if(CurrentPageType == (int)PageType.ImgAndText)
                {
                    PageIndex = page.ResourceIndex;
                    return true;
                }
                // Cached files live under cache folder / episode id / resource id.
                var path = Path.Combine(FileHelper.GetCacheFolder(), model.EpisodeDetail.Id.ToString(), page.ResourceId);
                PdfFileName = path;
                PdfResourceId = resourceId;
                PageIndex = page.ResourceIndex;
                if(File.Exists(path))
                    return true;
            }
            return false;
        }

        private void OnPageTo(PageToProto proto)
        {
            // In replay, the page change goes wholly to the replay view model. In live, strokes
            // are cleared, the current page id is stored, and a page not yet cached is downloaded
            // through the live view model.
            if((ParentViewModel is LessonReplayPageViewModel))
            {
                (ParentViewModel as LessonReplayPageViewModel)?.OnReplayPageTo(proto);
                return;
            }
            var model = ParentViewModel.DataModel as LessonRoomPageModel;
            model.StrokeInfo.ProtoData.Stroke.Clear();
            model.KeynoteInfo.CurrentPageId = proto.PageId;
            if(!ShowPage(proto.PageId))
            {
                var p = ParentViewModel as LessonLivePageViewModel;
                var page = model.Pages.FirstOrDefault(_ => _.Id == proto.PageId);
                if(page != null)
                    p.DownloadKeynote(page.ResourceId, true);
            }
        }

        private void OnInsertPageAfter(InsertPageAfterProto proto)
        {
            // Only the page's fields are passed on, not CurrentPageId, so KeynoteInfo.AddPage
            // decides the placement.
            var page = new LecturePage
            {
                Id = proto.Page.Id,
                Type = proto.Page.Type,
                ResourceId = proto.Page.ResourceId,
                ResourceIndex = proto.Page.ResourceIndex
            };
            (ParentViewModel.DataModel as LessonRoomPageModel)?.KeynoteInfo.AddPage(page);
        }

        #endregion

        #region Prop

        private ImageSource _pdfContent;
        public PdfDocument PdfDocument { get; set; }
        public ImageSource PdfContent
        {
            get
            {
                // A null content reads as a newly built white page, so a failed render still gives
                // the view something to show; each read while null builds a new bitmap.
                if(_pdfContent == null)
                    return RenderWhitePage();
                return _pdfContent;
            }
            set
            {
                Set(() => PdfContent, ref _pdfContent, value);
                // Forces a collection after each swap so the replaced page bitmap can be reclaimed
                // right away.
                GC.Collect();
            }
        }

        private int _pageIndex;
        public int PageIndex
        {
            get
            {
                return _pageIndex;
            }
            // Every assignment re-renders, even with the same value: image-and-text pages get a
            // white page, and any other type renders that page of PdfDocument.
            set
            {
                _pageIndex = value;
                switch((PageType)CurrentPageType)
                {
                    case PageType.ImgAndText:
                        PdfContent = RenderWhitePage();
                        break;
                    default:
                        PdfContent = RenderPage(value);
                        break;
                }
            }
        }

        public int CurrentPageType { get; set; }

        private string _pdfFileName = string.Empty;
        public string PdfFileName
        {
            get
            {
                return _pdfFileName;
            }
            set
            {
                // Reloads when the path differs ignoring case, or when no document is loaded. So
                // the same file is reopened after a failed render has disposed the document.
                if(String.Compare(_pdfFileName, value, StringComparison.CurrentCultureIgnoreCase) != 0 || PdfDocument == null)
                {
                    _pdfFileName = value;
                    PdfDocument = LoadPdf(_pdfFileName);
                }
            }
        }

        public string PdfResourceId { get; set; }

        private GalaSoft.MvvmLight.Command.RelayCommand _reloadCommand;
        public GalaSoft.MvvmLight.Command.RelayCommand ReloadCommand
        {
            get
            {
                return _reloadCommand ?? (_reloadCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                {

                }));
            }
        }

        #endregion

        #region Public

        /// <summary>
        /// Returns null and logs when there is no document or the index is past the last page. On a
        /// render error it also disposes and clears the document, so the next PdfFileName
        /// assignment reloads it. A null result shows as a white page through PdfContent.
        /// </summary>
        private BitmapSource RenderPage(int index)
        {
            if(PdfDocument == null)
            {
                CommonLogger.Warn(Logger.Formatter3, "render pdf", "pdf document is null", PdfResourceId);
                return null;
            }
            if(PdfDocument.PageSizes == null || index >= PdfDocument.PageSizes.Count)
            {
                CommonLogger.Warn(Logger.Formatter3, "render pdf", "page is not existed, index is ", index);
                return null;
            }
            double width = PdfDocument.PageSizes[index].Width;
            double height = PdfDocument.PageSizes[index].Height;
            // The page size from PdfDocument.PageSizes is scaled to the area and then used as the
            // pixel size of a 96 DPI render.
            FitToKeynoteArea(ref width, ref height);
            try
            {
                using(var image = PdfDocument.Render(index, System.Convert.ToInt32(width), System.Convert.ToInt32(height), 96, 96, PdfRenderFlags.None))
                    return ToBitmapSource(image as Bitmap);
            }
            catch(Exception e)
            {
                CommonLogger.Warn(Logger.Formatter4, "render pdf", e.Message, e.StackTrace, e.InnerException?.Message);
                SafeDisposer<PdfDocument>.DisposeMe(PdfDocument);
                GC.Collect();
                PdfDocument = null;
                return null;
            }
        }

        private BitmapSource RenderWhitePage()
        {
            // Each side falls back on its own, so a known width of 1600 with an unknown height
            // gives 1600x1920.
            var width = this.KeynoteAreaWidth ?? PdfContentMaxWidth;
            var height = this.KeynoteAreaHeight ?? PdfContentMaxHeight;
            using(var bmp = new Bitmap((int)width, (int)height, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
            using(var graphics = Graphics.FromImage(bmp))
            using(var brush = new SolidBrush(System.Drawing.Color.White))
            {
                graphics.FillRectangle(brush, 0, 0, (int)width, (int)height);
                return ToBitmapSource(bmp);
            }
        }

        /// <summary>
        /// A side changes only when its magnitude exceeds 1, so a 0 from an unmeasured control
        /// keeps the old value. Example: (1600, 0) after 1280x720 gives 1600x720.
        /// </summary>
        public void InitKeynoteAreaSize(double width, double height)
        {
            if(this.KeynoteAreaHeight != height || this.KeynoteAreaWidth != width)
            {
                this.KeynoteAreaWidth = Math.Abs(width) > 1 ? width : this.KeynoteAreaWidth;
                this.KeynoteAreaHeight = Math.Abs(height) > 1 ? height : this.KeynoteAreaHeight;
            }
        }

        private void FitToKeynoteArea(ref double width, ref double height)
        {
            // Example: a 600x800 page in a 1600x900 area has a ratio of 0.75, which is below 1.78.
            // Width is scaled to 1600 by 2.67 and height to 800*1600/600 = 2133, giving 1600x2133,
            // as the PDF renderers do; the view's Uniform stretch fits it into the area. A zero
            // height gives an infinite ratio.
            var ratio = width / height;

            var maxWidth = PdfContentMaxWidth;
            var maxHeight = PdfContentMaxHeight;
            // The area size is used only when both sides are known; otherwise both bounds stay at
            // 2560x1920.
            if(this.KeynoteAreaHeight != null && this.KeynoteAreaWidth != null)
            {
                maxWidth = this.KeynoteAreaWidth.Value;
                maxHeight = this.KeynoteAreaHeight.Value;
            }
            var boundRatio = maxWidth / maxHeight;

            // A page narrower in ratio than the area is scaled to full width; an equal or wider
            // one is scaled to full height. Example: a 1600x900 page in a 1600x900 area takes the
            // else branch and stays 1600x900.
            if(ratio < boundRatio)
            {
                height = height * (maxWidth / width);
                width = maxWidth;
            }
            else
            {
                width = width * (maxHeight / height);
                height = maxHeight;
            }
        }

        /// <summary>
        /// Copies a clone into a WPF BitmapSource through a GDI HBITMAP, deletes that handle, and
        /// freezes the result so other threads can use it.
        /// </summary>
        private static BitmapSource ToBitmapSource(Bitmap bitmap)
        {
            if(bitmap == null) return null;

            using(var image = (Bitmap)bitmap.Clone())
            {
                var handle = image.GetHbitmap();
                var bitmapSource = Imaging.CreateBitmapSourceFromHBitmap(handle, IntPtr.Zero, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                Gdi32Api.DeleteObject(handle);
                bitmapSource.Freeze();
                return bitmapSource;
            }
        }

        /// <summary>
        /// Sets the backing field directly, skipping the load that the PdfFileName setter performs.
        /// </summary>
        public void SetPdfFileName(string id)
        {
            _pdfFileName = id;
        }

        /// <summary>
        /// Sets the backing field directly, skipping the render that the PageIndex setter performs.
        /// </summary>
        public void SetPageIndex(int index)
        {
            _pageIndex = index;
        }

        /// <summary>
        /// The old document is disposed and the cached image dropped before opening, so both are
        /// gone even if the new load fails. Any load exception is swallowed and gives null, which
        /// the PdfFileName setter stores as PdfDocument.
        /// </summary>
        public PdfDocument LoadPdf(string fileName)
        {
            if(this.PdfDocument != null)
            {
                SafeDisposer<PdfDocument>.DisposeMe(PdfDocument);
                GC.Collect();
            }
            if(this._pdfContent != null)
            {
                this._pdfContent = null;
                GC.Collect();
            }
            try
            {
                return PdfDocument.Load(fileName);
            }
            catch
            {
            }
            return null;
        }

        public override void Cleanup()
        {
            SafeDisposer<PdfDocument>.DisposeMe(PdfDocument);
        }

        #endregion
    }
}
