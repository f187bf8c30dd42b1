/*
 * Shows the current keynote page, either a PDF page rendered from the local cache or a blank white
 * page for video pages, and follows the teacher's page commands. HandleKeynotes starts the keynote
 * download and shows the current page. The download agent reports each finished file to OnKeynote,
 * which shows the page once its file for the current page exists. ShowPage stores the file,
 * resource and page type before setting PageIndex, whose setter does the rendering and finishes
 * the live-init progress phases. Cleanup sets a flag so download callbacks that arrive late are
 * ignored.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Media;
using Tutor.Foundation.Const;
using Tutor.Foundation.File.Simple;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.Interface;
using Tutor.Foundation.Service;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.Logic.Pdf;
using Tutor.Logic.ViewModel;
using Tutor.Student.Model;

using TutorProto = Tutor.Foundation.Proto.TutorProto;
namespace Tutor.Student.MVVM.SubViewModel
{
    public class TutorialPdfContentSubViewModel : TutorViewModelBase<TutorialRoomPageModel>, IProtoMessageHandler
    {
        /// <summary>
        /// Downloads this episode's keynote files and calls OnKeynote as each one completes; it is
        /// registered with the base cleanup list.
        /// </summary>
        private readonly KeynoteAgent _keynoteAgent;
        private readonly ILoadingService _loadingService;
        private bool _isDisposed;
        /// <summary>
        /// These two fields and the area size are the inputs the PageIndex setter renders from, so
        /// ShowPage sets them first.
        /// </summary>
        private string _pdfFilename;
        private string _pdfResourceId;
        private ImageSource _pdfContent;
        private int _pageIndex;

        public TutorialPdfContentSubViewModel(IDataModelProvider<TutorialRoomPageModel> vm, ILoadingService loadingService) :base(vm)
        {
            _loadingService = loadingService;
            _keynoteAgent = new KeynoteAgent(DataModel.EpisodeDetail.Id, false, false)
            {
                SingleKeynoteCompleteHandler = OnKeynote
            };
            AddToCleanupList(_keynoteAgent);
        }

        #region ProtoHandler
        /// <summary>
        /// Only PageTo and InsertPageAfter are handled; the casts rely on each command type
        /// arriving with its matching proto.
        /// </summary>
        public void OnProtoMessage(ProtoMessage message)
        {
            var proto = message.ProtoTuple.Proto;

            switch (message.CommandType)
            {
                case CommandType.PageTo:
                    OnPageTo((TutorProto.PageToProto)proto);
                    break;
                case CommandType.InsertPageAfter:
                    OnInsertPageAfter((TutorProto.InsertPageAfterProto)proto);
                    break;
            }
        }
        #endregion

        #region KeynoteHandler
        public void HandleKeynotes(IKeynoteInfoProto keynoteInfo, int currentPageId)
        {
            #region NoKeynotes
            // With no keynote info or no pages there is nothing to download, so both init phases
            // are closed at once and loading is hidden.
            if (keynoteInfo == null || keynoteInfo.PagesCopy.Count == 0)
            {
                LiveInitIndicator.Finish(LiveInitPhaseType.Live);
                LiveInitIndicator.Finish(LiveInitPhaseType.LiveReplay);
                LiveInitIndicator.Cleanup();
                _loadingService.HideLoading();
                return;
            }
            #endregion

            // ShowPage may find the file not cached yet; the page is then shown later by OnKeynote
            // when its download completes.
            _keynoteAgent.DownloadKeynoteWithKeynoteInfo(keynoteInfo);
            LiveInitIndicator.StepIntoPhase(LiveInitPhaseType.Live, "当前课件...");
            LiveInitIndicator.StepIntoPhase(LiveInitPhaseType.LiveReplay, "获取课件...");
            ShowPage(currentPageId);
        }

        private void OnKeynote(string fileName, string resourceId)
        {
            if (_isDisposed)
                return;

            var m = DataModel;
            // A file counts only if its resource id matches (ignoring case) and it belongs to the
            // current page; files for other pages are ignored.
            var page = m.PagesCopy?.FirstOrDefault(p => string.Equals(p.ResourceId, resourceId, StringComparison.InvariantCultureIgnoreCase) && p.Id == m.CurrentPageId);
            var currentPage = m.PagesCopy?.FirstOrDefault(p => p.Id == m.CurrentPageId);
            // Loading stays visible for an unrelated file, except on a video page, which needs no
            // file, so loading is hidden there.
            if (page == null && currentPage?.Type != (int)PageType.Video)
                return;

            if (page != null)
            {
                ShowPage(page.Id);
            }
            _loadingService.HideLoading();
        }
        #endregion

        #region RenderingRegion
        private double KeynoteAreaWidth { get; set; }
        private double KeynoteAreaHeight { get; set; }

        public ImageSource PdfContent
        {
            // When no page has been rendered, a fresh white page is returned without being stored.
            get { return _pdfContent ?? PdfDocumentRenderer.RenderWhitePage(true); }
            set { Set(() => PdfContent, ref _pdfContent, value); }
        }

        public int PageIndex
        {
            get { return _pageIndex; }
            set
            {
                // No change notification is raised for the index itself, and rendering runs on
                // every assignment, even when the index is unchanged.
                _pageIndex = value;

                // Relies on CurrentPageType having already been set by ShowPage for the same page.
                switch (CurrentPageType)
                {
                    case (int)PageType.Video:
                        {
                            PdfContent = PdfDocumentRenderer.RenderWhitePage(true);
                            LiveInitIndicator.StepIntoPhase(LiveInitPhaseType.Live, "当前课件  ✓");
                            LiveInitIndicator.Finish(LiveInitPhaseType.Live);
                            LiveInitIndicator.StepIntoPhase(LiveInitPhaseType.LiveReplay, "当前课件  ✓");
                            LiveInitIndicator.Finish(LiveInitPhaseType.LiveReplay);
                            LiveInitIndicator.Cleanup();
                        }
                        break;
                    default:
                        {
                            PdfRenderStatusCode status;
                            // Renders page number value from the cached file at the last known
                            // area size; status is discarded.
                            PdfContent = PdfDocumentRenderer.RenderPage(_pdfFilename, value, _pdfResourceId, KeynoteAreaWidth, KeynoteAreaHeight, out status);
                            LiveInitIndicator.StepIntoPhase(LiveInitPhaseType.Live, "当前课件  ✓");
                            LiveInitIndicator.Finish(LiveInitPhaseType.Live);
                            LiveInitIndicator.StepIntoPhase(LiveInitPhaseType.LiveReplay, "当前课件  ✓");
                            LiveInitIndicator.Finish(LiveInitPhaseType.LiveReplay);
                            LiveInitIndicator.Cleanup();
                        }
                        break;
                }
            }
        }

        public int CurrentPageType { get; set; }

        public void InitKeynoteAreaSize(double width, double height)
        {
            // Each dimension is updated only when it has an absolute value above 1; for example,
            // (800, 0) over a stored (600, 400) gives (800, 400).
            if (Math.Abs(KeynoteAreaHeight - height) > double.Epsilon || Math.Abs(KeynoteAreaWidth - width) > double.Epsilon)
            {
                KeynoteAreaWidth = Math.Abs(width) > 1 ? width : KeynoteAreaWidth;
                KeynoteAreaHeight = Math.Abs(height) > 1 ? height : KeynoteAreaHeight;
            }
        }

        #endregion

        #region KeynoteOperating
        public bool ShowPage(int pageId)
        {
            var m = DataModel;
            var page = m.PagesCopy.FirstOrDefault(p => p.Id == pageId);
            if (page == null)
                return false;

            var resourceId = page.ResourceId;
            // Set before PageIndex because the PageIndex setter branches on it.
            CurrentPageType = page.Type;
            if (CurrentPageType == (int)PageType.Video)
            {
                _loadingService.HideLoading();

                PageIndex = page.ResourceIndex;
            
                return true;
            }
            var pdfFilename = FileHelper.GetPdfResourceCache(m.EpisodeDetail.Id, page.ResourceId);
            _pdfFilename = pdfFilename;
            _pdfResourceId = resourceId;

            // Rendering is attempted even when the file is missing; the result then tells the
            // caller whether the cached file exists, and loading stays visible when it does not.
            PageIndex = page.ResourceIndex;

            var pdfResult = File.Exists(pdfFilename);
            if (pdfResult)
            {
                _loadingService.HideLoading();
            }
            return pdfResult;
        }

        private void OnPageTo(TutorProto.PageToProto proto)
        {
            var m = DataModel;
            // Stored before ShowPage so OnKeynote's current-page check matches when this page's
            // file finishes downloading.
            m.CurrentPageId = proto.PageId;
            if (!ShowPage(proto.PageId))
            {
                var page = m.PagesCopy.FirstOrDefault(p => p.Id == proto.PageId);
                if (page != null)
                {
                    // The file is not cached yet, so the agent is asked to download the current
                    // page's keynote first.
                    _keynoteAgent.PrioritizeCurrentKeynote(m.KeynoteInfo, m.CurrentPageId); 
                }
            }
        }

        private void OnInsertPageAfter(TutorProto.InsertPageAfterProto proto)
        {
            var keynoteInfoProto = DataModel.KeynoteInfo;
            if (keynoteInfoProto == null)
                return;

            // Changes the shared keynote info in place; the displayed page is not re-rendered
            // here.
            keynoteInfoProto.InsertPage(proto);
        }
        #endregion

        public override void Cleanup()
        {
            // Checked by OnKeynote so completions after cancellation do nothing.
            _isDisposed = true;
            KeynoteAgent.CancelAll();
            PdfDocumentRenderer.Cleanup();
        }
    }
}
