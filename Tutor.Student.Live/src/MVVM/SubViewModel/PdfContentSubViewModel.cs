/*
 * Shows the current keynote page as an image. Room, snapshot and page-change protocol messages, in
 * both Large and Small forms, and replay seeks all pass through HandleKeynotes and ShowPage. These
 * pick the page, start or prioritize its download through the keynote agent, and render it once
 * its file exists. Rendering runs on a background task guarded by a lock and a cancellation token
 * that each new render request cancels, and only a result for the page that is still current is
 * published to PdfContent on the UI thread, after which the canvas view model receives the page
 * id. Download callbacks are counted per distinct resource id so that OnAllDownloadAttempted fires
 * once, and Cleanup sets a disposed flag that turns late callbacks into no-ops.
 */
namespace Tutor.Student.MVVM.SubViewModel
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Media;
    using GalaSoft.MvvmLight.Messaging;
    using Tutor.Foundation.Const;
    using Tutor.Foundation.File.Simple;
    using Tutor.Foundation.Proto;
    using Tutor.Foundation.Proto.CommonProto;
    using Tutor.Foundation.Proto.Interface;
    using Tutor.Foundation.Proto.LargeProto;
    using Tutor.Foundation.Service;
    using Tutor.Logic;
    using Tutor.Logic.Agent;
    using Tutor.Logic.Live;
    using Tutor.Logic.Message;
    using Tutor.Logic.Pdf;
    using Tutor.Logic.RealTimeLog;
    using Tutor.Logic.ViewModel;
    using Tutor.Student.Agent;
    using Tutor.Student.Const;
    using Tutor.Student.MVVM.Control;
    using Tutor.Student.MVVM.Interface;
    using Tutor.Student.MVVM.Model;
    using Tutor.Logic.Frog;

    public class PdfContentSubViewModel : TutorViewModelBase, IProtoMessageHandler, IDownloadAttemptCompleteAware, IReplayPlayerMessageHandler, IKeynoteAware
    {
        private readonly IEpisodeService _episodeService;

        private readonly ILoadingService _loadingService;

        public WebAppAgent WebAppAgent { get; set; } = new WebAppAgent();

        /// <summary>
        /// Groups of live quiz sections taken from the keynote info; CurrentLiveQuizSections
        /// searches each inner list as one group. It is replaced only when the keynote info is a
        /// KeynoteInfoProto, so otherwise it keeps its previous value.
        /// </summary>
        private List<List<SectionProto>> _liveQuziSecitons;
        private bool _isReplay;
        /// <summary>
        /// Token source of the latest render task; BeginRenderPdfPage replaces it each time after
        /// trying to cancel the previous task.
        /// </summary>
        private CancellationTokenSource _preTaskTokenSource;

        /// <summary>
        /// Serializes the bodies of render tasks, so a cancelled render that is still running
        /// finishes before the next one starts.
        /// </summary>
        private object _lock = new object();

        private Task _preTask;

        /// <summary>
        /// Keeps the "beginNAKeynote" event to one per page wait in live mode; a successful render
        /// on the UI thread resets it so the next non-white page logs it again.
        /// </summary>
        private bool _beginNaKeynoteFrog;

        /// <summary>
        /// Null until the first non-empty keynote info is handled, then the number of distinct
        /// non-blank resource ids in it; later keynote infos do not change it.
        /// </summary>
        private int? _needDownloadKeynoteCount;

        private KeynoteAgent _keynoteAgent;

        /// <summary>
        /// Resource ids already counted, so a completion and a failure for the same id, or repeated
        /// completions, count once.
        /// </summary>
        private HashSet<string> _downloadAttemptedKeynotes;

        private bool _isDisposed;

        /// <summary>
        /// App downloads through WebAppAgent run only for the first non-empty keynote info handled.
        /// </summary>
        private bool IsFirstPredownloadAppbox { get; set; } = true;

        /// <summary>
        /// While true, LargePageTo and LargePageState messages do not change the page;
        /// SmallPageState is not gated by it.
        /// </summary>
        public bool InQuiz { get; set; }

        protected Tutor.Student.Const.StudentFrog.FrogBase FrogEnv { get; }

        public PdfContentSubViewModel(IEpisodeService episodeService, ILoadingService loadingService)
        {
            _episodeService = episodeService;
            _loadingService = loadingService;
            // Read once here; in replay mode every frog event in this class is skipped.
            _isReplay = _episodeService.IsReplay;

            FrogEnv = LiveFrogHelper.CurrentFrogEnv(episodeService.EpisodeDetail);          

            // The agent's per-resource callbacks drive the download counting and the rendering of
            // the current page; it is added to the cleanup list so it is released with this view
            // model.
            _keynoteAgent = new KeynoteAgent(_episodeService.EpisodeDetail.Id, false, false)
            {
                SingleKeynoteCompleteHandler = OnKeynoteComplete,
                SingleKeynoteFailedHandler = OnKeynoteFailed,
            };
            AddToCleanupList(_keynoteAgent);

            // Restoring or maximizing the play window re-renders the current page; Cleanup
            // unregisters this.
            Messenger.Default.Register<PlayWindowStateChangedMessage>(this, OnPlayWindowStateChangedMessage);
            _downloadAttemptedKeynotes = new HashSet<string>();
        }

        private IKeynoteInfoProto _keynoteInfo;
        public IKeynoteInfoProto KeynoteInfo
        {
            get
            {
                return _keynoteInfo;
            }
            private set
            {
                // Each assignment, even of the same instance, calls FetchPages, so PagesCopy is
                // populated before HandleKeynotes reads it.
                _keynoteInfo = value;
                _keynoteInfo?.FetchPages();
            }
        }

        public int CurrentPageId { get; private set; }

        /// <summary>
        /// Null when no keynote info is loaded or the current page belongs to no section.
        /// </summary>
        public ISectionProto CurrentSection => KeynoteInfo?.GetSectionByPageId(CurrentPageId);

        public IPageProto CurrentPage { get; private set; }

        /// <summary>
        /// Returns -1 when the current section is null or is not a SectionProto.
        /// </summary>
        public int CurrentQuestionId => CurrentSection is SectionProto section ? section.QuestionId : -1;

        /// <summary>
        /// Returns the first group in which any section has the current page among its pages. For
        /// example, with groups [[A, B], [C]] and the current page inside C, it returns [C]. When
        /// nothing matches or no groups are loaded it returns a new empty list, never null.
        /// </summary>
        public List<SectionProto> CurrentLiveQuizSections
        {
            get
            {
                if (_liveQuziSecitons != null)
                {
                    foreach (var liveQuizSections in _liveQuziSecitons)
                    {
                        foreach (var childSection in liveQuizSections)
                        {
                            if (childSection.GetPages().Any(p => p.Id == CurrentPageId))
                            {
                                return liveQuizSections;
                            }
                        }
                    }
                }

                return new List<SectionProto>();
            }
        }

        /// <summary>
        /// For each section of the current group, takes the first page id of its first Quiz-type
        /// subsection; with two sections whose quiz subsections start at pages 12 and 15 the result
        /// is [12, 15]. It returns null as soon as one section has no quiz subsection, and an empty
        /// list when there is no current group.
        /// </summary>
        public List<int> QuestionPageList
        {
            get
            {
                var result = new List<int>();      
                foreach (var section in CurrentLiveQuizSections)
                {
                    var quizSection = section.Subsection.FirstOrDefault(s => s.Type == (int)SectionType.Quiz);
                    if (quizSection == null)
                    {
                        return null;
                    }
                    var pages = quizSection.GetPages().ToList();
                    result.Add(pages[0].Id);
                }
                return result;
            }
        }

        /// <summary>
        /// 处理课件(KeynoteInfo)
        /// </summary>
        /// <param name="keynoteInfo">课件信息</param>
        /// <param name="currentPageId">当前页面号</param>
        public void HandleKeynotes(IKeynoteInfoProto keynoteInfo, int currentPageId)
        {
            KeynoteInfo = keynoteInfo;            
            // With nothing to show, both init phases are closed and loading is hidden so the UI
            // does not wait; the current page and PdfContent stay as they were.
            if (KeynoteInfo == null || KeynoteInfo.PagesCopy.Count == 0)
            {
                LiveInitIndicator.Finish(LiveInitPhaseType.Live);
                LiveInitIndicator.Finish(LiveInitPhaseType.LiveReplay);
                LiveInitIndicator.Cleanup();
                _loadingService.HideLoading();                
                return;
            }

            // For resource ids "a", "a", "b" and a blank one, the count is 2; the blank one is
            // never downloaded and so is never expected.
            if (_needDownloadKeynoteCount == null)
            {
                var resourceIds = new HashSet<string>(keynoteInfo.PagesCopy.Select(p => p.ResourceId).Where(x => !string.IsNullOrWhiteSpace(x)));
                _needDownloadKeynoteCount = resourceIds.Count;
            }

            var keynoteInfoProto = KeynoteInfo as KeynoteInfoProto;
            if (keynoteInfoProto != null)
            {
                _liveQuziSecitons = keynoteInfoProto.GetAllLiveQuizSections();
            }

            // Every handled keynote info is passed to the agent, not only the first one.
            _keynoteAgent.DownloadKeynoteWithKeynoteInfo(keynoteInfo);

            if (IsFirstPredownloadAppbox)
            {
                WebAppAgent.DownloadAppsWithKeynoteInfo(keynoteInfo);
                IsFirstPredownloadAppbox = false;
            }

            //课件加载优化 - 进度指示
            LiveInitIndicator.StepIntoPhase(LiveInitPhaseType.Live, "当前课件...");
            // Both phases are opened because the same view model serves live and replay;
            // OnRenderPageFinished closes them.
            LiveInitIndicator.StepIntoPhase(LiveInitPhaseType.LiveReplay, "获取课件...");
            RealTimeLogger.LogEvent("/debug/startGetCurrentKeynote", new Dictionary<string, string>() { { "pageId", currentPageId.ToString() } });

            // ShowPage also asks the agent to move this page's resource to the front of the
            // download queue.
            ShowPage(currentPageId);
        }

        /// <summary>
        /// Ignores page ids that the current keynote info does not contain, so the previous page
        /// stays current.
        /// </summary>
        public void ShowPage(int pageId)
        {
            var page = KeynoteInfo?.PagesCopy.FirstOrDefault(p => p.Id == pageId);
            if (page == null)
            {
                return;
            }
            CurrentPageId = pageId;

            CurrentPage = page;
            switch (page.Type)
            {
                // White pages need no file, so they render at once.
                case (int)PageType.WhitePage:
                    RenderPage(page);
                    return;
                // For file-backed pages, no render starts here; OnKeynoteComplete renders once the
                // agent reports this page's resource.
                default:
                    if (!_beginNaKeynoteFrog && !_isReplay)
                    {
                        FrogHelper.AddFrogItem(FrogEnv.Event("beginNAKeynote"), 0, null);
                        _beginNaKeynoteFrog = true;
                    }

                    var filePath = FileHelper.GetPdfResourceCache(_episodeService.EpisodeDetail.Id, page.ResourceId);
                    var savePath = Path.Combine(FileHelper.GetPdfImageCacheFolder(), $"pdf_{page.ResourceId}_{page.Id}.jpg");
                    // The spinner is shown only when neither the downloaded PDF nor a cached jpg
                    // for this page exists; OnRenderPageFinished or the empty-keynote path hides
                    // it.
                    if (!File.Exists(filePath) && !File.Exists(savePath))
                    {
                        _loadingService.ShowLoading();
                    }
                    _keynoteAgent.PrioritizeCurrentKeynote(KeynoteInfo, CurrentPageId); //优先下载当前课件
                    return;
            }
        }

        /// <summary>
        /// Once true it stays true, and UpdateAttemptedDownloadStatus ignores every later id.
        /// </summary>
        public bool AllDownloadAttempted { get; private set; }

        public event AllDownloadAttemptedHandler OnAllDownloadAttempted;

        private void UpdateAttemptedDownloadStatus(string resourceId)
        {
            if (AllDownloadAttempted || _downloadAttemptedKeynotes.Contains(resourceId))
            {
                return;
            }
            _downloadAttemptedKeynotes.Add(resourceId);
            // If no keynote info has set the count yet, the threshold is 0 and the first callback
            // flips the flag. With a count of 3, the third distinct id raises the event. Ids that
            // were not in the first keynote info still count toward the threshold.
            if (_downloadAttemptedKeynotes.Count() >= (_needDownloadKeynoteCount ?? 0))
            {
                AllDownloadAttempted = true;
                OnAllDownloadAttempted?.Invoke(this, EventArgs.Empty);
            }
        }

        private void OnKeynoteFailed(string filePath, string resourceId)
        {
            if (_isDisposed) return;
            UpdateAttemptedDownloadStatus(resourceId);
        }

        private void OnKeynoteComplete(string filePath, string resourceId)
        {
            if (_isDisposed) return;
            UpdateAttemptedDownloadStatus(resourceId);
            // Only the page that is current when the callback arrives is rendered; any page
            // sharing the finished resource id qualifies.
            var page = KeynoteInfo.PagesCopy.FirstOrDefault(o => o.Id == CurrentPageId);
            if (page != null && resourceId == page.ResourceId) //双保险两个线程同时触发且一定要准确 因此采用resourceId
            {
                RenderPage(page);
            }
        }
		
		/// <summary>
		/// Runs on the UI thread and only for the page that is still current. It hides loading,
		/// tells the canvas the page id, applies the cached downgrade flag and closes both init
		/// phases.
		/// </summary>
		private void OnRenderPageFinished(IPageProto page)
        {
            _loadingService.HideLoading();
            NotifyCanvasPageChanged(page);
            // Clearing a downgrade therefore takes effect only when the next page finishes
            // rendering, while setting one takes effect immediately.
            IsPageDowngrade = _isPageDowngradeCache;

            //课件加载优化 - 进度指示
            LiveInitIndicator.StepIntoPhase(LiveInitPhaseType.Live, "当前课件  ✓");
            LiveInitIndicator.Finish(LiveInitPhaseType.Live);
            
            LiveInitIndicator.StepIntoPhase(LiveInitPhaseType.LiveReplay, "当前课件  ✓");
            LiveInitIndicator.Finish(LiveInitPhaseType.LiveReplay);
            
            LiveInitIndicator.Cleanup();
        }

        private void OnPlayWindowStateChangedMessage(PlayWindowStateChangedMessage msg)
        {
            //还原窗口后要刷新渲染课件
            if (msg.State == System.Windows.WindowState.Maximized || msg.State == System.Windows.WindowState.Normal)
            {
                // Re-renders so the page picks up the keynote area size as it stands after the
                // window change.
                var page = KeynoteInfo?.PagesCopy.FirstOrDefault(o => o.Id == CurrentPageId);
                if (page != null)
                {
                    RenderPage(page);
                }
            }
        }

        /// <summary>
        /// 处理PageState中页面写字板状态
        /// </summary>
        private void OnPageStateDowngradeProto(PageStateDowngradeProto proto)
        {
            //看是否要设置页面状态为降级时的默认值
            if (proto?.Downgrade == true)
            {
                // Turning downgrade on updates both the cache and the bound property; a blank
                // message is stored as null.
                _isPageDowngradeCache = IsPageDowngrade = true;
                DowngradeMessage = proto.Message;
                DowngradeMessage = string.IsNullOrWhiteSpace(DowngradeMessage) ? null : DowngradeMessage;
            }
            else if (IsPageDowngrade)
            {
                // Turning downgrade off only updates the cache, which OnRenderPageFinished later
                // copies into IsPageDowngrade.
                _isPageDowngradeCache = false;
            }
        }

        /// <summary>
        /// Routes each supported command to its handler by casting the payload to the Large or
        /// Small proto type; other command types are ignored.
        /// </summary>
        public void OnProtoMessage(ProtoMessage message)
        {
            var data = message.ProtoTuple.Proto;
            switch (message.CommandType)
            {
                case CommandType.LargeStudentEnterResult:
                    //http server下发
                    OnStudentEnterResult((StudentEnterResultProto)data);
                    break;
                case CommandType.SmallStudentEnterResult:
                    OnStudentEnterResult((Tutor.Foundation.Proto.SmallProto.StudentEnterResultProto)data);
                    break;
                case CommandType.LargeMentorEnterResult:
                    OnMentorEnterResult((MentorEnterResultProto)data);
                    break;
                case CommandType.LargeRoomInfo:
                    OnRoomInfo((RoomInfoProto)data);
                    break;
                case CommandType.SmallRoomInfo:
                    OnRoomInfo((Tutor.Foundation.Proto.SmallProto.RoomInfoProto)data);
                    break;
                case CommandType.LargePageState:
                    //handle downgrade data
                    OnPageStateDowngradeProto((data as PageStateProto)?.Downgrade);
                    // After applying its downgrade data, a Large page state falls through to the
                    // page-change handling, so it is also ignored while InQuiz is set.
                    goto case CommandType.LargePageTo;
                case CommandType.LargePageTo:
                    if (!InQuiz)
                    {
                        OnPageTo((IPageToProto)data);
                    }
                    break;
                case CommandType.LargeInsertPageAfter:
                case CommandType.SmallInsertPageAfter:
                    OnInsertPageAfter((IInsertPageAfterProto)data);
                    break;
                // The Small page state applies downgrade data and changes the page regardless of
                // InQuiz.
                case CommandType.SmallPageState:
                    {
                        var pageInfo = data as Tutor.Foundation.Proto.SmallProto.PageStateProto;

                        OnPageStateDowngradeProto(pageInfo?.Downgrade);
                        OnPageTo(pageInfo);
                        break;
                    }                    
                case CommandType.LargeKeynoteInfo:
                    OnKeynoteInfo((KeynoteInfoProto)data);
                    break;
                case CommandType.LargeRoomSnapshot:
                    OnRoomSnapshot((RoomSnapshotProto)data);
                    break;
                case CommandType.SmallRoomSnapshot:
                    OnRoomSnapshot((Tutor.Foundation.Proto.SmallProto.RoomSnapshotProto)data);
                    break;
            }
        }

        /// <summary>
        /// The Synchronized attribute covers only the scheduling of the task; _lock inside the task
        /// serializes the render itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void RenderPage(IPageProto page)
        {
            BeginRenderPdfPage(false, page);
        }

        private void BeginRenderPdfPage(bool isTutorial, IPageProto page)
        {
            // Cancels the previous task before its token source is replaced, so an older render
            // cannot publish over this one.
            CancelPreTask();
            _preTaskTokenSource = new CancellationTokenSource();
            var token = _preTaskTokenSource.Token;
            // The body checks the token before rendering, after the begin event, after rendering
            // and again on the UI thread, so a superseded render never reaches PdfContent.
            _preTask = Task.Factory.StartNew(() =>
            {
                lock (_lock)
                {
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }
                    var isWhitePage = (PageType)page.Type == PageType.WhitePage;
                    var filePath = string.Empty;
                    PdfRenderStatusCode retCode = PdfRenderStatusCode.Success;
                    ImageSource result = null;
                    if (!isWhitePage)
                    {
                        filePath = FileHelper.GetPdfResourceCache(_episodeService.EpisodeDetail.Id, page.ResourceId);
                        // Returns without a result if the PDF has not been downloaded yet; the
                        // agent's completion callback calls RenderPage again later.
                        if (!File.Exists(filePath))
                        {
                            return;
                        }
                    }

                    if (!_isReplay && !isWhitePage)
                    {
                        /* 客户端PDF会话开始时打点 */
                        FrogHelper.AddFrogItem(FrogEnv.Event("beginNAKeynote/beginPdfRender"), new Dictionary<string, string>() { { "ResourceId", page.ResourceId } });
                    }

                    if (token.IsCancellationRequested)
                    {
                        return;
                    }

                    if (isWhitePage)
                    {
                        result = PdfDocumentRenderer.RenderWhitePage(false);
                        retCode = PdfRenderStatusCode.Success;
                    }
                    else
                    {
                        // Renders at the current keynote area size from InitKeynoteAreaSize;
                        // retCode is reported in the end event.
                        result = PdfDocumentRenderer.RenderPage(filePath, page.ResourceIndex, page.ResourceId, KeynoteAreaWidth, KeynoteAreaHeight, out retCode);
                    }

                    if (token.IsCancellationRequested)
                    {
                        return;
                    }
                    else
                    {
                        if (!_isReplay && !isWhitePage)
                        {
                            /* 客户端PDF会话结束时打点 */
                            FrogHelper.AddFrogItem(FrogEnv.Event("beginNAKeynote/endPdfRender"), new Dictionary<string, string>() { { "PdfResourceId", page.ResourceId }, { "errorCode", ((int)retCode).ToString() } });
                        }
                    }

                    if (result != null)
                    {
                        UIHelper.RunInUIThread(() =>
                        {
                            if (token.IsCancellationRequested)
                            {
                                return;
                            }
                            //课件加载优化 - 进度指示
                            if (!_isReplay)
                            {
                                FrogHelper.AddFrogItem(FrogEnv.Event("endNAKeynote"), 0, null);
                                _beginNaKeynoteFrog = false;
                            }
                            RealTimeLogger.LogEvent("/liveInfo/derived/pdfRenderSucceed", new Dictionary<string, string>() { { "resId", page.ResourceId } });

                            // A different page may have become current while this one rendered;
                            // the image is then dropped and loading stays as it was.
                            if (CurrentPageId == page.Id)
                            {
                                OnRenderPageFinished(page);
                                PdfContent = result;
                            }
                        });
                    }
                    else
                    {
                        RealTimeLogger.LogEvent("/liveInfo/derived/pdfRenderFailed", new Dictionary<string, string>() { { "resId", page.ResourceId } });
                    }
                }
            }, token);

            // Logs a render failure for this page whenever the token is cancelled, either by a
            // newer render that replaces a still-running task or by Cleanup.
            token.Register((t) =>
            {
                RealTimeLogger.LogEvent("/liveInfo/derived/pdfRenderFailed", new Dictionary<string, string>() { { "resId", ((IPageProto)t).ResourceId } });
            }, page, false);
        }

        private void CancelPreTask()
        {
            // A task that has already completed is not cancelled, so its failure log does not fire
            // when the next render starts.
            if (_preTaskTokenSource != null && _preTask?.IsCompleted == false && _preTask?.IsCanceled == false)
            {
                _preTaskTokenSource.Cancel();
            }
        }

        #region 处理接受的proto中接受到的页面信息
        /// <summary>
        /// 用于处理学生（prepare）房间下发的proto
        /// </summary>
        /// <param name="proto"></param>
        private void OnStudentEnterResult(StudentEnterResultProto proto)
        {
            OnRoomInfo(proto.RoomInfo);
        }

        private void OnStudentEnterResult(Tutor.Foundation.Proto.SmallProto.StudentEnterResultProto proto)
        {
            OnRoomInfo(proto.RoomInfo);
        }

        /// <summary>
        /// 用于处理老师（prepare）房间下发的proto
        /// </summary>
        /// <param name="proto"></param>
        private void OnMentorEnterResult(MentorEnterResultProto proto)
        {
            OnRoomInfo(proto.RoomInfo);
        }

        /// <summary>
        /// 用于处理学生或者老师跨房间下发的proto
        /// </summary>
        /// <param name="proto"></param>
        private void OnRoomInfo(RoomInfoProto proto)
        {
            OnPageStateDowngradeProto(proto?.PageState?.Downgrade);
            // The Large path passes the keynote info to OnKeynoteInfo, which skips null and uses
            // the keynote's own CurrentPageId.
            OnKeynoteInfo(proto.KeynoteInfo);
        }
        private void OnRoomInfo(Tutor.Foundation.Proto.SmallProto.RoomInfoProto proto)
        {
            OnPageStateDowngradeProto(proto?.PageState?.Downgrade);
            // The Small path uses the room's CurrentPageId, defaulting to 0, and a null keynote
            // info takes HandleKeynotes' empty branch.
            HandleKeynotes(proto?.KeynoteInfo, proto?.CurrentPageId ?? 0);
        }

        /// <summary>
        /// 用于处理房间的PageTo信号
        /// </summary>
        /// <param name="proto"></param>
        private void OnPageTo(IPageToProto proto)
        {
            ShowPage(proto.PageId);
        }

        /// <summary>
        /// 处理插入页面请求
        /// 主要处理课件插入播放
        /// </summary>
        /// <param name="proto"></param>
        private void OnInsertPageAfter(IInsertPageAfterProto proto)
        {
            // Inserting a page changes the keynote info in place; nothing is re-rendered here.
            KeynoteInfo?.InsertPage(proto);
        }

        /// <summary>
        /// 处理KeynoteInfo信号
        /// 由老师发起的切换课件的信号或者切换课程
        /// </summary>
        /// <param name="proto"></param>
        private void OnKeynoteInfo(KeynoteInfoProto proto)
        {
            if (proto == null)
            {
                return;
            }
            // The page to show comes from the keynote info itself.
            HandleKeynotes(proto, proto.CurrentPageId);
        }

        public void OnRoomSnapshot(RoomSnapshotProto proto)
        {
            // Only snapshots flagged Reset restore page state; others are ignored.
            if (proto.Reset)
            {
                UpdateRoomSnapshot(proto);
            }
        }
        public void OnRoomSnapshot(Tutor.Foundation.Proto.SmallProto.RoomSnapshotProto proto)
        {
            if (proto.Reset)
            {
                UpdateRoomSnapshot(proto);
            }
        }

        /// <summary>
        /// 断开重连后恢复页面
        /// </summary>
        /// <param name="roomSnapshot"></param>
        public void UpdateRoomSnapshot(RoomSnapshotProto roomSnapshot)
        {
            // A null snapshot leaves the current state untouched.
            if (roomSnapshot == null)
            {
                return;
            }

            // Downgrade comes from the snapshot's room info, while the keynote info comes from the
            // snapshot itself.
            OnPageStateDowngradeProto(roomSnapshot?.RoomInfo?.PageState?.Downgrade);
            OnKeynoteInfo(roomSnapshot.KeynoteInfo);
        }
        public void UpdateRoomSnapshot(Tutor.Foundation.Proto.SmallProto.RoomSnapshotProto roomSnapshot)
        {
            if (roomSnapshot == null)
            {
                return;
            }
            // The Small snapshot is handled entirely through its room info.
            OnRoomInfo(roomSnapshot.RoomInfo);
        }
        #endregion

        #region NotifyCanvasPageChanged

        /// <summary>
        /// 通知canvasSubViewModel页面切换
        /// </summary>
        /// <param name="page"></param>
        private void NotifyCanvasPageChanged(IPageProto page)
        {            
            // MvvmLight delivers this int only to recipients registered for messages to the
            // CanvasSubViewModel type.
            Messenger.Default.Send<int, CanvasSubViewModel>(page.Id);
        }

        #endregion

        #region PdfContent

        private double KeynoteAreaWidth { get; set; }
        private double KeynoteAreaHeight { get; set; }

        private ImageSource _pdfContent;
        public ImageSource PdfContent
        {
            get
            {
                // Lazily renders a white page, so a binding never receives null before the first
                // page renders.
                if (_pdfContent == null)
                {
                    var result = PdfDocumentRenderer.RenderWhitePage(false);
                    _pdfContent = result;
                }
                return _pdfContent;
            }
            set { Set(() => PdfContent, ref _pdfContent, value); }
        }

        /// <param name="width">课件播放区的宽度</param>
        /// <param name="height">课件播放区的高度</param>
        public void InitKeynoteAreaSize(double width, double height)
        {
            // The stored size changes only when one dimension differs, and values of magnitude 1
            // or less are ignored. For example, (800, 0) sets the width to 800 and keeps the
            // previous height. The new size is used by the next render.
            if (Math.Abs(KeynoteAreaHeight - height) > double.Epsilon || Math.Abs(KeynoteAreaWidth - width) > double.Epsilon)
            {
                KeynoteAreaWidth = Math.Abs(width) > 1 ? width : KeynoteAreaWidth;
                KeynoteAreaHeight = Math.Abs(height) > 1 ? height : KeynoteAreaHeight;
            }
        }


        #endregion

        #region IsPageDowngrade

        private bool _isPageDowngradeCache;
        private bool _isPageDowngrade;
        public bool IsPageDowngrade
        {
            get { return _isPageDowngrade; }
            set { Set(() => IsPageDowngrade, ref _isPageDowngrade, value); }
        }
        private string _downgradeMessage;
        public string DowngradeMessage
        {
            get { return _downgradeMessage; }
            set { Set(() => DowngradeMessage, ref _downgradeMessage, value); }
        }
        #endregion

        #region Overridden Methods

        /// <summary>
        /// The disposed flag is set before cancellation so that download callbacks arriving during
        /// shutdown do nothing.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            _isDisposed = true;
            CancelPreTask();
            Messenger.Default.Unregister(this);
            // CancelAll and PdfDocumentRenderer.Cleanup are called on the types, not on this
            // instance's agent.
            KeynoteAgent.CancelAll();
            PdfDocumentRenderer.Cleanup();
        }
        #endregion

        #region IReplayPlayerMessageHandler

        /// <summary>
        /// Only SeekFinished is handled; other replay messages are ignored.
        /// </summary>
        public void OnReplayMessage(ReplayPlayerMessage message)
        {
            switch (message.MessageType)
            {
                case ReplayPlayerMessageType.SeekFinished:
                    OnSeekFinished(message.SimulateRoom);
                    break;
            }
        }
        /// <summary>
        /// After a seek, state is rebuilt from the simulated room's snapshot. A Large room is tried
        /// first, then a Small one, and any other object only causes the Reset.
        /// </summary>
        public void OnSeekFinished(object simulateRoom)
        {
            Reset();

            var large = simulateRoom as LargeReplaySimulateRoom;
            if (large != null)
            {
                UpdateRoomSnapshot(large.ResultRoomSnapShot());
            }
            else
            {
                var small = simulateRoom as Tutor.Student.MVVM.Model.SmallReplaySimulateRoom;
                if (small != null)
                {
                    UpdateRoomSnapshot(small.ResultRoomSnapShot());
                }
            }
        }


        #endregion


        /// <summary>
        /// Uses the quiz type of the first section in the current group, or None when the current
        /// page is in no group.
        /// </summary>
        public ContinuousQuizType ContinousQuizType
        {
            get 
            {
                var firstSection = CurrentLiveQuizSections.FirstOrDefault();
                if(firstSection != null)
                {
                    return (ContinuousQuizType)firstSection.QuizType;
                }
                return ContinuousQuizType.None;
            }
        }

        /// <summary>
        /// For a quiz question section this returns its first page id, otherwise the current page
        /// id.
        /// </summary>
        public int CurrentQuizPageId
        {
            get
            {
                var section = (SectionProto)CurrentSection;
                if (section.Type == (int)SectionType.Quiz && section.QuestionRole == (int)QuestionRole.Question)
                {
                     return CurrentSection.PageCopy[0].Id;
                }
                return CurrentPageId;
            }
        }

        public List<int> CurrentContinousQuizPageIds
        {
            get
            {
                return QuestionPageList;
            }
        }

        /// <summary>
        /// Collects every section in the keynote info that is of Quiz type with the Question role,
        /// in the order GetAllSections returns them.
        /// </summary>
        public List<SectionProto> QuestionSections
        {
            get
            {
                var allSections = KeynoteInfo.GetAllSections();
                var res = allSections.Select(s => (SectionProto)s).ToList()
                .FindAll(s => s.Type == (int)SectionType.Quiz && s.QuestionRole == (int)QuestionRole.Question);
               return res;
            }
        }

        public List<SectionProto> CurrentContinousQuizSection
        {
            get
            {
                return CurrentLiveQuizSections;
            }
        }
        /// <summary>
        /// Returns the first page id of the current section, or -1 when there is no current
        /// section.
        /// </summary>
        public int GetPageId()
        {
            var section = CurrentSection;
            if (section != null)
            {
                return section.GetPages().ToList()[0].Id;
            }
            return -1;
        }
        /// <summary>
        /// Returns -1 when no section is current.
        /// </summary>
        public int GetOptionCount()
        {
            var section = CurrentSection;
            if (section != null)
            {
                return section.OptionCount;
            }
            return -1;
        }
        /// <summary>
        /// Only a Small SectionProto carries a correct option index; any other section, or none,
        /// gives -1.
        /// </summary>
        public int GetCorrectOptionIndex()
        {
            var section = CurrentSection as Tutor.Foundation.Proto.SmallProto.SectionProto;
            if (section != null)
            {
                return section.CorrectOptionIndex;
            }
            return -1;
        }
    }
}
