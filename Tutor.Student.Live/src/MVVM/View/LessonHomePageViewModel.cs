/*
 * View model for a lesson's home page. It fetches the lesson's agenda, team notice and materials,
 * and exposes them to bindings. StartRequestDetail picks one of two chains. A real lesson
 * (LessonId > 0) loads lesson detail, then agenda labels, then comment summaries. Any other
 * product loads a single tutorial episode, then replay progress when finished, then comment
 * summaries. Both chains fill the shared _tempCompletedAgendaItems and _tempPendingAgendaItems
 * lists, and each later step enriches the items in place. HandleMainRequestFinished then publishes
 * the lists as sorted observable collections, while HandleMainRequestError clears them and shows a
 * network hint. Team notice and materials are requested independently and do not affect that
 * chain.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Windows;
using GalaSoft.MvvmLight.Ioc;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Json;
using Tutor.Foundation.Service;
using Tutor.Foundation.Util;
using Tutor.Logic.API;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;
using Tutor.Student.MVVM.Interface;

namespace Tutor.Student.MVVM.View
{
    /// <summary>
    /// Every request goes through AddToCleanupList, and every UI-bound update is marshalled with
    /// UIHelper.RunInUIThread.
    /// </summary>
    public class LessonHomePageViewModel : TutorViewModelBase
    {
        #region Depens

        /// <summary>
        /// Shown when the detail or material requests start, and hidden by every finishing or
        /// failing path. It is assigned only by the runtime constructor.
        /// </summary>
        private readonly ILoadingService _loadingService;
        private readonly IToastService _toastService;

        /// <summary>
        /// Asked to refresh the UI after a team notice arrives.
        /// </summary>
        private readonly IUpdateUIService _updateUIService;

        #endregion

        #region Fields

        #region for CompletedAgendaItems and PendingAgendaItems

        /// <summary>
        /// Working lists for the current request chain. The detail handlers recreate them, the
        /// label and comment-summary handlers add to their items, and HandleMainRequestFinished
        /// copies them into the bound collections.
        /// </summary>
        private List<LessonHomePageAgendaItem> _tempCompletedAgendaItems;
        private List<LessonHomePageAgendaItem> _tempPendingAgendaItems;

        #endregion

        private LessonDetailVo _lessonDetail;

        private List<Teacher> _teachers;

        private TeamNoticeVo _teamNotice;

        private string _teamNoticeTime;

        private bool _teamNoticeRead;

        private List<EpisodeMaterialVo> _materials;

        private ObservableCollection<LessonHomePageAgendaItem> _completedAgendaItems;
        private ObservableCollection<LessonHomePageAgendaItem> _pendingAgendaItems;

        /// <summary>
        /// Both hints start collapsed, and only the error handlers make them visible.
        /// </summary>
        private Visibility _networkErrorHintVisibilityForAgendaItem = Visibility.Collapsed;
        private Visibility _networkErrorHintVisibilityForMaterials = Visibility.Collapsed;

        private bool _networkErrorHintShowForRankingList;
        private bool _networkErrorHintShowForReportPage;

        /// <summary>
        /// Left at the enum default (Visible) until the tutorial episode path collapses it.
        /// </summary>
        private Visibility _materialTabVisibility;

        private bool _showWebHomeworkList;

        #endregion

        #region Constructors

        /// <summary>
        /// Design-time constructor: the Obsolete error flag stops code from calling it, and
        /// PreferredConstructor makes SimpleIoc choose it. It only seeds LessonDetail from the
        /// product, so no services are set.
        /// </summary>
        [Obsolete("Design only", true)]
        [PreferredConstructor]
        public LessonHomePageViewModel(IBaseProductListItemService baseProductListItemService)
        {
            Product = baseProductListItemService.ProductListItem;
            LessonDetail = new LessonDetailVo
            {
                Id = Product.LessonId,
                StartTime = Product.StartTime,
                EndTime = Product.EndTime,
                Name = Product.Title,
                Teachers = Product.Teachers
            };
        }

        /// <summary>
        /// Seeds LessonDetail from the list item, so the header and teachers can bind before the
        /// detail request returns. Assigning LessonDetail runs its setter, which builds Teachers
        /// and calls LoadWebView. That call does nothing until LoadWebViewAction is attached.
        /// </summary>
        public LessonHomePageViewModel(BaseProductListItemVo product, ILoadingService loadingService,
            IToastService toastService, IUpdateUIService updateUIService)
        {
            _updateUIService = updateUIService;
            _loadingService = loadingService;
            _toastService = toastService;
            Product = product;
            LessonDetail = new LessonDetailVo
            {
                Id = product.LessonId,
                StartTime = product.StartTime,
                EndTime = product.EndTime,
                Name = product.Title,
                Teachers = product.Teachers
            };
        }
        #endregion

        #region Properties

        #region MainRequest
        /// <summary>
        /// True only when more than five minutes have passed since LastRequestDate. For example, a
        /// last request at 10:00 and a current time of 10:05:01 give 10:00:01, which is later than
        /// 10:00, so the result is true. At exactly 10:05 the comparison is equal and the result is
        /// false.
        /// </summary>
        public bool ShouldRefresh
        {
            get { return TimeManager.Now.Subtract(TimeSpan.FromMinutes(5)).CompareTo(LastRequestDate) > 0; }
        }

        /// <summary>
        /// Starts at construction time, so a new instance does not ask for a refresh for five
        /// minutes. StartRequestDetail moves it forward.
        /// </summary>
        private DateTime LastRequestDate { get; set; } = TimeManager.Now;
        /// <summary>
        /// Both callbacks are invoked on the UI thread, just before the loading overlay is hidden.
        /// </summary>
        public Action OnMainRequestFinished { get; set; }
        public Action OnMainRequestFailed { get; set; }

        #endregion

        #region Model Data

        public BaseProductListItemVo Product { get; }

        /// <summary>
        /// The setter expects a non-null value. It rebuilds Teachers first: every lesson teacher
        /// gets IsMentor false, and a team mentor, if present, is appended last. Two teachers plus
        /// a mentor give three entries with the mentor third. It then raises
        /// WebHomeworkListVisibility, which depends on HomeworkListUrl, and reloads the web views.
        /// </summary>
        public LessonDetailVo LessonDetail
        {
            get => _lessonDetail;
            set
            {
                var list = new List<Teacher>();
                if (value.Teachers != null)
                {
                    foreach (var teacherVo in value.Teachers)
                    {
                        list.Add(new Teacher
                        {
                            Avatar = teacherVo.Avatar,
                            Name = teacherVo.Nickname,
                            IsMentor = false,
                            UserType = UserType.Teacher
                        });
                    }
                }
                if (value.Team != null && value.Team.Mentor != null)
                {
                    list.Add(new Teacher
                    {
                        Avatar = value.Team.Mentor.TeacherAvatarId,
                        Name = value.Team.Mentor.Nickname,
                        IsMentor = true,
                        UserType = UserType.Mentor,
                        MentorType = value.Team.Mentor.MentorType
                    });
                }
                // Teachers is rebuilt on every assignment, even when Set finds the same detail
                // object and raises nothing for LessonDetail.
                Teachers = list;
                Set(() => LessonDetail, ref _lessonDetail, value);
                RaisePropertyChanged("WebHomeworkListVisibility");
                LoadWebView();
            }
        }

        public List<Teacher> Teachers
        {
            get => _teachers;
            set => Set(() => Teachers, ref _teachers, value);
        }

        public TeamNoticeVo TeamNotice
        {
            get => _teamNotice;
            set => Set(() => TeamNotice, ref _teamNotice, value);
        }

        public string TeamNoticeTime
        {
            get => _teamNoticeTime;
            set => Set(() => TeamNoticeTime, ref _teamNoticeTime, value);
        }

        public bool TeamNoticeRead
        {
            get => _teamNoticeRead;
            set => Set(() => TeamNoticeRead, ref _teamNoticeRead, value);
        }
      
        /// <summary>
        /// Empty until both agenda collections have been published. With more than one agenda item,
        /// it shows the year-qualified date range followed by the count. For example, 3 pending
        /// plus 2 completed gives "… 5次课". A single item shows only its time range. The value is
        /// computed, so HandleMainRequestFinished raises its change explicitly.
        /// </summary>
        public string SubTitle
        {
            get
            {
                if (PendingAgendaItems == null || CompletedAgendaItems == null)
                {
                    return string.Empty;
                }
                var agendaCount = PendingAgendaItems.Count + CompletedAgendaItems.Count;
                var startTime = LessonDetail.StartTime;
                var endTime = LessonDetail.EndTime;
                if (agendaCount > 1)
                {
                    return string.Format("{0} {1}次课", DateUtil.DurationDateStringWithToTimeAndYear(startTime, endTime), agendaCount);
                }
                return DateUtil.DurationTimeStringWithToTime(startTime, endTime, true);
            }
        }

        public List<EpisodeMaterialVo> Materials
        {
            get => _materials;
            set => Set(() => Materials, ref _materials, value);
        }

        public ObservableCollection<LessonHomePageAgendaItem> CompletedAgendaItems
        {
            get => _completedAgendaItems;
            set => Set(() => CompletedAgendaItems, ref _completedAgendaItems, value);
        }

        public ObservableCollection<LessonHomePageAgendaItem> PendingAgendaItems
        {
            get => _pendingAgendaItems;
            set => Set(() => PendingAgendaItems, ref _pendingAgendaItems, value);
        }
        #endregion

        #region Error Handling

        /// <summary>
        /// Raised when the lesson or tutorial detail request fails. No success path sets it back to
        /// collapsed.
        /// </summary>
        public Visibility NetworkErrorHintVisibilityForAgendaItem
        {
            get => _networkErrorHintVisibilityForAgendaItem;
            set => Set(() => NetworkErrorHintVisibilityForAgendaItem, ref _networkErrorHintVisibilityForAgendaItem, value);
        }

        /// <summary>
        /// Toggled by the material request handlers: visible on error, collapsed on success.
        /// </summary>
        public Visibility NetworkErrorHintVisibilityForMaterials
        {
            get => _networkErrorHintVisibilityForMaterials;
            set => Set(() => NetworkErrorHintVisibilityForMaterials, ref _networkErrorHintVisibilityForMaterials, value);
        }

        /// <summary>
        /// These two flags are not changed here and stay false unless set from outside.
        /// </summary>
        public bool NetworkErrorHintShowForRankingList
        {
            get => _networkErrorHintShowForRankingList;
            set => Set(() => NetworkErrorHintShowForRankingList, ref _networkErrorHintShowForRankingList, value);
        }

        public bool NetworkErrorHintShowForReportPage
        {
            get => _networkErrorHintShowForReportPage;
            set => Set(() => NetworkErrorHintShowForReportPage, ref _networkErrorHintShowForReportPage, value);
        }

        public Visibility MaterialTabVisibility
        {
            set => Set(() => MaterialTabVisibility, ref _materialTabVisibility, value);
            get => _materialTabVisibility;
        }

        #endregion

        #region Socket

        /// <summary>
        /// Invoked for a completed episode whose id matches the main window's flash object, when
        /// the user may comment but has not yet done so.
        /// </summary>
        public Action<LessonHomePageAgendaItem> ShowPostCommentAction { get; set; }

        #endregion
        #region Other
        /// <summary>
        /// Pending items only, ordered by the time each opens: StartTime minus OpenMsBeforeStart.
        /// For example, an item starting at 19:00 with 600000 ms opens at 18:50, so it sorts before
        /// one starting at 18:55 with 0 ms. This requires PendingAgendaItems to have been
        /// published.
        /// </summary>
        public AgendaItemVo[] SortedAgendaItems
        {
            get
            {
                var agendaItems = PendingAgendaItems.Select(i => i.BasicAgenda).ToArray();
                Array.Sort(agendaItems, (a1, a2) => a1.StartTime.AddMilliseconds(-a1.OpenMsBeforeStart).CompareTo(a2.StartTime.AddMilliseconds(-a2.OpenMsBeforeStart)));
                return agendaItems;
            }
        }

        /// <summary>
        /// Collapsed when there is no homework URL. Otherwise it is Visible or Hidden depending on
        /// ShowWebHomeworkList, and Hidden keeps its layout space.
        /// </summary>
        public Visibility WebHomeworkListVisibility => string.IsNullOrEmpty(LessonDetail.HomeworkListUrl) ? Visibility.Collapsed : (ShowWebHomeworkList ? Visibility.Visible : Visibility.Hidden);
        
        public bool ShowWebHomeworkList
        {
            get => _showWebHomeworkList;
            set
            {
                Set(() => ShowWebHomeworkList, ref _showWebHomeworkList, value);
                // WebHomeworkListVisibility is computed from this flag, so its change must be
                // raised by hand.
                RaisePropertyChanged("WebHomeworkListVisibility");
            }
        }

        /// <summary>
        /// Receives a URL and the name of the target web view: RankListWebView, UserReportWebView
        /// or HomeworkListWebView.
        /// </summary>
        public Action<string, string> LoadWebViewAction { get; set; }
        #endregion
        #endregion

        #region Visibility

        /// <summary>
        /// A null detail or a blank or whitespace-only URL hides the ranking list.
        /// </summary>
        public Visibility RankListVisibility
        {
            get
            {
                if (String.IsNullOrWhiteSpace(LessonDetail?.RankListUrl))
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }
        /// <summary>
        /// Shown only when the loaded detail reports WithHomework.
        /// </summary>
        public Visibility HomeworkTabVisibility
        {
            get
            {
                if (LessonDetail != null && LessonDetail.WithHomework)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }
        #endregion

        #region Requests
        /// <summary>
        /// Requests materials by LessonDetail.Id. Both the success and error handlers hide the
        /// loading overlay that is shown here.
        /// </summary>
        public void StartRequestMaterial()
        {
            _loadingService.ShowLoading();
            var api = new LessonMaterialApi(LessonDetail.Id)
            {
                CompleteHandler = OnLessonMaterialApiComplete,
                ErrorHandler = OnLessonMaterialApiError
            };
            AddToCleanupList(api);
            api.StartRequest();
        }

        #region TeamNotice
        /// <summary>
        /// Has no error handler, so a failed request leaves the previous TeamNotice in place and
        /// shows no hint.
        /// </summary>
        private void StartRequestTeamNotice()
        {
            var api = new TeamNoticeApi(Product.LessonId)
            {
                CompleteHandler = OnTeamNoticeApiComplete
            };
            AddToCleanupList(api);
            api.StartRequest();
        }

        /// <summary>
        /// Requires TeamNotice to be loaded first. It posts with no body and ignores the response,
        /// so TeamNoticeRead is not updated locally.
        /// </summary>
        public void StartRequestTeamNoticeRead()
        {
            var api = new TeamNoticeReadApi(TeamNotice.Id);
            AddToCleanupList(api);
            api.StartPost(null);
        }
        #endregion

        /// <summary>
        /// Does nothing while logged out, and LastRequestDate then stays unchanged. The timestamp
        /// is taken before any request, so ShouldRefresh counts from when the request started. A
        /// positive LessonId selects the lesson chain, and anything else uses the tutorial episode
        /// of ComingAgenda. The team notice is always requested alongside.
        /// </summary>
        public void StartRequestDetail()
        {
            if (!MainWindowProvider.ViewModel.IsLoggedIn)
            {
                return;
            }

            LastRequestDate = TimeManager.Now;

            _loadingService.ShowLoading();

            if (Product.LessonId > 0)
            {
                StartRequestLessonDetail();
            }
            else
            {
                StartRequestTutorialEpisodeDetail();
            }
            StartRequestTeamNotice();
        }

        private void StartRequestLessonDetail()
        {
            var api = new LessonDetailApi(Product.LessonId)
            {
                CompleteHandler = OnLessonDetailApiComplete,
                ErrorHandler = OnLessonDetailApiError
            };
            AddToCleanupList(api);
            api.StartRequest();
        }

        /// <summary>
        /// The tutorial path collapses the material tab and loads the product's ComingAgenda
        /// episode instead of a lesson.
        /// </summary>
        private void StartRequestTutorialEpisodeDetail()
        {
            MaterialTabVisibility = Visibility.Collapsed;
            var api = new StudentEpisodeDetailApi(Product.ComingAgenda.Id)
            {
                CompleteHandler = OnTutorialEpisodeDetailApiComplete,
                ErrorHandler = OnTutorialEpisodeDetailApiError
            };
            AddToCleanupList(api);
            api.StartRequest();
        }
        #endregion

        #region Responce

        /// <summary>
        /// Runs on the UI thread. It copies the read flag and formats the creation time to the
        /// minute with a 24-hour clock, then asks for a UI update.
        /// </summary>
        private void OnTeamNoticeApiComplete(TeamNoticeVo teamNotice)
        {
            UIHelper.RunInUIThread(() =>
            {
                TeamNotice = teamNotice;
                TeamNoticeRead = TeamNotice.Read;
                TeamNoticeTime = teamNotice.CreatedTime.ToString("yyyy-MM-dd HH:mm");
                _updateUIService.UpdateUI();
            });
        }

        #region Lesson

        /// <summary>
        /// Assigns the detail through the setter, which rebuilds Teachers and web views. It then
        /// splits every agenda item of every outline section: Replay or Finished go to the
        /// completed list, and all other phases go to the pending list. The temp lists are
        /// recreated, so a refresh does not duplicate items. The chain continues in
        /// OnAgendaLabelApiComplete.
        /// </summary>
        private void OnLessonDetailApiComplete(LessonDetailVo lessonDetail)
        {
            LessonDetail = lessonDetail;

            _tempCompletedAgendaItems = new List<LessonHomePageAgendaItem>();
            _tempPendingAgendaItems = new List<LessonHomePageAgendaItem>();

            foreach (var section in LessonDetail.Outline.Sections)
            {
                foreach (var agendaItem in section.AgendaItems)
                {
                    var item = new LessonHomePageAgendaItem {BasicAgenda = agendaItem};
                    if (agendaItem.Phase == EpisodePhase.Replay || agendaItem.Phase == EpisodePhase.Finished)
                    {
                        _tempCompletedAgendaItems.Add(item);
                    }
                    else
                    {
                        _tempPendingAgendaItems.Add(item);
                    }
                }
            }

            var api = new LessonDetailAgendaLabelsApi(lessonDetail.Id)
            {
                CompleteHandler = OnAgendaLabelApiComplete,
                ErrorHandler = OnAgendaLabelApiError
            };
            AddToCleanupList(api);
            api.StartRequest();
        }

        /// <summary>
        /// A failed lesson detail clears both agenda collections and shows the network hint.
        /// </summary>
        private void OnLessonDetailApiError(ApiErrorMessage msg)
        {
            HandleMainRequestError();
        }
        #endregion

        #region Tutorial

        private void OnTutorialEpisodeDetailApiComplete(EpisodeDetailVo episode)
        {
            var lessonName = "";
            if (Product.Category == EpisodeCategory.Tutorial)
            {
                lessonName = Product.Title + " 第"+ (Product.ComingAgenda.Ordinal + 1) + "/" + Product.AgendaCount + "次课";
            }
            else
            {
                lessonName = Product.Title;
            }
            LessonDetail = new LessonDetailVo
            {
                Name = lessonName,
                StartTime = Product.StartTime,
                EndTime = Product.EndTime,
                Teachers = Product.Teachers
            };

            // Maps the episode status to a phase. Cancelled and Deleted become Finished, and
            // Finished becomes Replay. Scheduled keeps the product's Switch or Upcoming phase.
            // Every other case stays Live.
            var agendaPhase = EpisodePhase.Live;
            switch (episode.Status)
            {
                case EpisodeStatus.Cancelled:
                case EpisodeStatus.Deleted:
                    agendaPhase = EpisodePhase.Finished;
                    break;
                case EpisodeStatus.Finished:
                    agendaPhase = EpisodePhase.Replay;
                    break;
                case EpisodeStatus.Scheduled:
                    if (Product.ComingAgenda.Phase == EpisodePhase.Switch || Product.ComingAgenda.Phase == EpisodePhase.Upcoming)
                    {
                        agendaPhase = Product.ComingAgenda.Phase;
                    }
                    break;
            }

            // The only agenda item in this path. Its Ordinal is always 0, so the later ordinal
            // sorting has nothing to reorder.
            LessonHomePageAgendaItem item = new LessonHomePageAgendaItem
            {
                BasicAgenda = new AgendaItemVo
                {
                    Id = episode.Id,
                    Category = episode.Category,
                    LiveCategory = episode.LiveCategory,
                    EndTime = episode.EndTime,
                    StartTime = episode.StartTime,
                    Ordinal = 0,
                    TeacherNickname = episode.Teacher.Nickname,
                    Type = AgendaType.Episode,
                    Title = LessonDetail.Name,
                    Subtitle = Product.SubTitle,
                    TutorialPhase = Product.Phase,
                    Phase = agendaPhase,
                    ReplayReady = episode.ReplayReady,
                }
            };
            _tempCompletedAgendaItems = new List<LessonHomePageAgendaItem>();
            _tempPendingAgendaItems = new List<LessonHomePageAgendaItem>();
            // List placement follows status, not phase. A Cancelled episode therefore lands in the
            // completed list with phase Finished.
            if (episode.Status == EpisodeStatus.Scheduled)
            {
                _tempPendingAgendaItems.Add(item);
            }
            else
            {
                _tempCompletedAgendaItems.Add(item);
            }

            // Only finished episodes fetch replay progress. If that fetch fails, the handler falls
            // back to a plain comment summary so the chain still reaches
            // HandleMainRequestFinished.
            if (episode.Status == EpisodeStatus.Finished)
            {
                var api = new ReplayProgressGetterApi(episode.Id)
                {
                    CompleteHandler = (progress) =>
                    {
                        OnTutorialEpisodeReplayProgressCompleted(progress, episode);
                    },
                    ErrorHandler = (msg) =>
                    {
                        RequestCommentSummary(new List<int> { episode.Id });
                    }
                };
                AddToCleanupList(api);
                api.StartRequest();
            }
            else
            {
                RequestCommentSummary(new List<int> { episode.Id });
            }
        }

        /// <summary>
        /// Posts the ids as an object with an ids member. On success it merges the summaries and
        /// then publishes the lists. On error, OnCommentSummaryError still publishes them, with a
        /// toast.
        /// </summary>
        private void RequestCommentSummary(List<int> ids)
        {
            var api = new CommentSummaryApi()
            {
                CompleteHandler = result =>
                {
                    OnCommentSummaryComplete(result);
                    HandleMainRequestFinished();
                },
                ErrorHandler = OnCommentSummaryError
            };
            AddToCleanupList(api);
            api.StartPost(new { ids = ids });
        }

        /// <summary>
        /// Wraps the progress in a new label and then requests the comment summary for this one
        /// episode. The label replaces index 0 of the list chosen by status. Because this runs only
        /// for finished episodes, that is the single completed item.
        /// </summary>
        private void OnTutorialEpisodeReplayProgressCompleted(ReplayProgressVo progress, EpisodeDetailVo detail)
        {
            var agendaLabel = new AgendaLabelVo
            {
                ReplayProgress = progress
            };
            var api = new CommentSummaryApi()
            {
                CompleteHandler = result =>
                {
                    OnCommentSummaryComplete(result);
                    if (detail.Status == EpisodeStatus.Scheduled)
                    {
                        _tempPendingAgendaItems[0].AgendaLabel = agendaLabel;
                    }
                    else
                    {
                        _tempCompletedAgendaItems[0].AgendaLabel = agendaLabel;
                    }
                    HandleMainRequestFinished();
                },
                ErrorHandler = OnCommentSummaryError
            };
            AddToCleanupList(api);
            api.StartPost(new { ids = new[] { detail.Id } });
        }
        /// <summary>
        /// A failed episode detail follows the same error path as a failed lesson detail.
        /// </summary>
        private void OnTutorialEpisodeDetailApiError(ApiErrorMessage msg)
        {
            HandleMainRequestError();
        }
        #endregion

        /// <summary>
        /// Indexes labels by agenda Id, and a later duplicate Id overwrites an earlier one. Items
        /// without a matching label keep a null label. Episode ids are then collected, completed
        /// first and pending after, for one comment-summary request.
        /// </summary>
        private void OnAgendaLabelApiComplete(List<AgendaLabelVo> label)
        {
            var labelDict = new Dictionary<int, AgendaLabelVo>();
            foreach (var agendaLabelVo in label)
            {
                labelDict[agendaLabelVo.Id] = agendaLabelVo;
            }

            foreach (var completedAgendaItem in _tempCompletedAgendaItems)
            {
                if (labelDict.ContainsKey(completedAgendaItem.BasicAgenda.Id))
                {
                    completedAgendaItem.AgendaLabel = labelDict[completedAgendaItem.BasicAgenda.Id];
                }
            }

            foreach (var pendingAgendaItem in _tempPendingAgendaItems)
            {
                if (labelDict.ContainsKey(pendingAgendaItem.BasicAgenda.Id))
                {
                    pendingAgendaItem.AgendaLabel = labelDict[pendingAgendaItem.BasicAgenda.Id];
                }
            }

            List<int> ids = _tempCompletedAgendaItems.Where(x => x.BasicAgenda.Type.IsEpisode()).Select(x => x.BasicAgenda.Id).ToList();
            var live = _tempPendingAgendaItems.Where(x => x.BasicAgenda.Type.IsEpisode()).Select(x => x.BasicAgenda.Id);
            ids.AddRange(live);
            RequestCommentSummary(ids);
        }

        /// <summary>
        /// On the UI thread it clears the error hint, binds the list and hides loading.
        /// </summary>
        private void OnLessonMaterialApiComplete(List<EpisodeMaterialVo> materials)
        {
            UIHelper.RunInUIThread(() =>
            {
                NetworkErrorHintVisibilityForMaterials = Visibility.Collapsed;
                Materials = materials;

                _loadingService.HideLoading();
            });
        }

        /// <summary>
        /// Clears the materials so the view shows only the error hint.
        /// </summary>
        private void OnLessonMaterialApiError(ApiErrorMessage msg)
        {
            UIHelper.RunInUIThread(() =>
            {
                Materials = null;
                NetworkErrorHintVisibilityForMaterials = Visibility.Visible;
                _loadingService.HideLoading();
            });
        }

        /// <summary>
        /// Publishes the lists without labels or comment data, then shows a toast asking the user
        /// to leave and re-enter the page.
        /// </summary>
        private void OnAgendaLabelApiError(ApiErrorMessage msg)
        {
            HandleMainRequestFinished();
            _toastService.ShowToast("课后作业数据加载失败，请退出重进本页面", true);
        }

        /// <summary>
        /// Runs on the UI thread. If there is no main window view model it returns early, and the
        /// items keep CommentReady false. Summaries are indexed by EpisodeId, and later duplicates
        /// win. Completed items also get SupportTag and can trigger the post-comment prompt.
        /// Pending items get only readiness, comment state and qualification.
        /// </summary>
        private void OnCommentSummaryComplete(List<CommentSummaryVo> commentSummarys)
        {
            UIHelper.RunInUIThread(() =>
            {
                var model = MainWindowProvider.ViewModel;
                if (model == null)
                    return;

                // The flash object read here is an episode id, used below to decide whether to
                // open the comment prompt for that episode.
                var comment = model.GetFlashObject<int>();
                Dictionary<int, CommentSummaryVo> dictSummary = new Dictionary<int, CommentSummaryVo>();
                foreach (var commentSummary in commentSummarys)
                {
                    dictSummary[commentSummary.EpisodeId] = commentSummary;
                }

                foreach (var item in _tempCompletedAgendaItems)
                {
                    if (dictSummary.ContainsKey(item.BasicAgenda.Id))
                    {
                        var summary = dictSummary[item.BasicAgenda.Id];
                        item.CommentReady = true;
                        item.HasComment = summary.HasComment;
                        item.SupportTag = summary.Qualification.SupportTag;
                        item.CommentQualification = summary.Qualification.Qualification;
                        item.CommentErrorMessage = summary.Qualification.Message;
                        if (comment == item.BasicAgenda.Id)
                        {
                            if (!summary.HasComment && summary.Qualification.Qualification)
                            {
                                UIHelper.RunInUIThread(() =>
                                {
                                    ShowPostCommentAction?.Invoke(item);
                                });
                            }
                        }
                    }
                }
                foreach (var item in _tempPendingAgendaItems)
                {
                    if (dictSummary.ContainsKey(item.BasicAgenda.Id))
                    {
                        var summary = dictSummary[item.BasicAgenda.Id];
                        item.CommentReady = true;
                        item.HasComment = summary.HasComment;
                        item.CommentQualification = summary.Qualification.Qualification;
                        item.CommentErrorMessage = summary.Qualification.Message;
                    }
                }
            });
        }

        private void OnCommentSummaryError(ApiErrorMessage msg)
        {
            HandleMainRequestFinished();
            _toastService.ShowToast("数据加载失败，请退出重进本页面", true);
        }

        /// <summary>
        /// Creates new collections each time, so bindings see a property change instead of item
        /// changes. Completed items are ordered by descending Ordinal and pending items by
        /// ascending Ordinal. Computed properties are then refreshed before the callback runs.
        /// </summary>
        private void HandleMainRequestFinished()
        {
            UIHelper.RunInUIThread(() =>
            {
                // order CompletedAgendaItems in descending order
                CompletedAgendaItems = new ObservableCollection<LessonHomePageAgendaItem>(
                    _tempCompletedAgendaItems.OrderByDescending(o => o.Ordinal));
                // order PendingAgendaItems in ascending order
                PendingAgendaItems = new ObservableCollection<LessonHomePageAgendaItem>(
                    _tempPendingAgendaItems.OrderBy(o => o.Ordinal));

                RaisePropertyChanged("SubTitle");
                RaisePropertyChanged("RankListVisibility");
                RaisePropertyChanged("HomeworkTabVisibility");
                OnMainRequestFinished?.Invoke();

                _loadingService.HideLoading();
            });
        }

        /// <summary>
        /// Nulling both collections makes SubTitle empty and lets the view show the network hint
        /// instead of stale items.
        /// </summary>
        private void HandleMainRequestError()
        {
            UIHelper.RunInUIThread(() =>
            {
                NetworkErrorHintVisibilityForAgendaItem = Visibility.Visible;
                PendingAgendaItems = CompletedAgendaItems = null;
                OnMainRequestFailed?.Invoke();

                _loadingService.HideLoading();
            });
        }
        #endregion

        /// <summary>
        /// Runs on every LessonDetail assignment, including the initial constructor seed. Each
        /// present URL asks for its own named web view. The homework URL uses the same
        /// IsNullOrEmpty test as WebHomeworkListVisibility.
        /// </summary>
        private void LoadWebView()
        {
            if (!String.IsNullOrWhiteSpace(LessonDetail?.RankListUrl))
            {
                LoadWebViewAction?.Invoke(LessonDetail.RankListUrl, "RankListWebView");
            }
            if (!String.IsNullOrWhiteSpace(LessonDetail?.LessonUserReportState?.Url))
            {
                LoadWebViewAction?.Invoke(LessonDetail.LessonUserReportState.Url, "UserReportWebView");
            }
            if (!String.IsNullOrEmpty(LessonDetail?.HomeworkListUrl))
            {
                LoadWebViewAction?.Invoke(LessonDetail.HomeworkListUrl, "HomeworkListWebView");
            }
        }

        /// <summary>
        /// One row for the teacher list, used for both lesson teachers and the mentor. MentorType
        /// is filled only for the mentor entry.
        /// </summary>
        public class Teacher
        {
            public string Name { get; set; }
            public string Avatar { get; set; }
            public bool IsMentor { get; set; }

            public UserType UserType { get; set; }
            public string MentorType { get; set; }
        }

    }
}
