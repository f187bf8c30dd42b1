/*
 * Code-behind for a lesson's home page. It builds the view model with the page itself as its
 * services, wires view-model callbacks, and handles tab switches, agenda buttons, comment links
 * and replay marks. Entering a room goes through TryEnterRoom, which checks team and phase rules
 * and then starts an EpisodeEntryAgent. The agent's completion handler reaches Navigate, and
 * CreateRoomPage picks the live or replay page by name. The three embedded web views load lazily:
 * LoadWebView only records a pending load while its tab is hidden, and the selection-changed
 * handler performs it when the tab is shown. A counter lets nested ShowLoading/HideLoading calls
 * share one overlay, and unloading tears down messaging, the agent, the web views and the view
 * model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using GalaSoft.MvvmLight.Messaging;
using Tutor.Foundation.HTTP;
using Tutor.Foundation.Json;
using Tutor.Foundation.Service;
using Tutor.Foundation.Util;
using Tutor.Foundation.Util.Extension;
using Tutor.Logic.API;
using Tutor.Logic.Crash;
using Tutor.Logic.Frog;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;
using Tutor.Student.Agent;
using Tutor.Student.Const;
using Tutor.Student.MVVM.Control;
using Tutor.Student.MVVM.Interface;
using Tutor.UI.Control;
using Tutor.UI.View;
using TeamVo = Tutor.Foundation.Json.TeamVo;
using HttpUtility = Tutor.Foundation.HTTP.HttpUtility;

namespace Tutor.Student.MVVM.View
{
    public partial class LessonHomePage : ILessonHomePageService, ILoadingService, IToastService, INavigationService, IUpdateUIService
    {
        /// <summary>
        /// LoadWebView resolves these with FindName and also compares against them to pick per-view
        /// behaviour; a name that matches no WebViewControl makes FindName yield nothing, and the
        /// null-conditional Load call then skips the load.
        /// </summary>
        private const string RankListWebViewName = "RankListWebView";
        private const string HomeworkListWebViewName = "HomeworkListWebView";
        private const string UserReportWebViewName = "UserReportWebView";

        /// <summary>
        /// Only the latest agent is kept: TryEnterRoom cleans up the previous one before replacing
        /// it, and OnUnloaded cleans up whichever is current.
        /// </summary>
        private EpisodeEntryAgent _episodeEntryAgent;

        /// <summary>
        /// Nesting depth of ShowLoading calls; the overlay is shown on the 0→1 step and hidden when
        /// HideLoading brings it back to 0.
        /// </summary>
        private int _loadingServiceLoadingCount;
        /// <summary>
        /// These flags are set when a load is requested while the matching tab is not selected.
        /// TabControl_OnSelectionChanged performs the load once that tab is selected, and
        /// LoadWebView clears the flag when it actually loads.
        /// </summary>
        private bool _shouldLoadRankListWebView;
        private bool _shouldLoadUserReportWebView;
        private bool _shouldLoadHomeworkListWebView;

        private LessonHomePageViewModel Context { get; set; }

        /// <summary>
        /// Thirty days in ticks, the argument for TimeManager.IsTimeAsynchronized in Navigate; when
        /// that check returns true, room and replay entry are refused.
        /// </summary>
        private readonly long _oneMonthTimeSpanTicks = new TimeSpan(30, 0, 0, 0).Ticks;
        /// <summary>
        /// The handler skips the first selection change it receives and clears this flag, so only
        /// later changes trigger tab-specific loads and logging.
        /// </summary>
        private bool _firstTabControlnSelectionChanged = true;

        /// <summary>
        /// _shouldScroll is set through SetScrollEnable. _scrollToggle flips on each scroll change
        /// while scrolling is disabled, so only every other change gets reverted.
        /// </summary>
        private bool _scrollToggle = true;
        private bool _shouldScroll = true;

        public LessonHomePage(BaseProductListItemVo product)
        {
            // The page is passed three times as the services the view model needs. DataContext is
            // set before InitializeComponent so bindings resolve against it from the start.
            DataContext = Context = new LessonHomePageViewModel(product, this, this, this);
            InitializeComponent();
            // A finished product opens on the completed-agenda tab, unless the homework tab is
            // already selected.
            if (product.Finished && !HomeworkTab.IsSelected)
            {
                FinishedAgendaTab.IsSelected = true;
            }

            // When the main detail request ends with nothing pending, the view switches to the
            // completed tab. The callback is marshalled because it may run off the UI thread.
            Context.OnMainRequestFinished += () => UIHelper.RunInUIThread(() =>
            {
                //此时没有selectionChanged事件，需要手动切换为已上过的Tab
                if (!HomeworkTab.IsSelected && Context.PendingAgendaItems.Count == 0)
                {
                    FinishedAgendaTab.IsSelected = true;
                }
            });
            // These let the view model open the post-comment dialog and trigger web-view loads,
            // both of which need the page's own controls.
            Context.ShowPostCommentAction = ShowPostCommentWindow;
            Context.LoadWebViewAction = LoadWebView;
        }

        /// <summary>
        /// Every load resets the shared main-window state, clears the cached agenda and material
        /// lists, and requests details again, so coming back to the page refetches its data.
        /// </summary>
        private void LessonHomePage_OnLoaded(object sender, RoutedEventArgs e)
        {
            var mainViewModel = MainWindowProvider.ViewModel;
            mainViewModel.Reset();
            mainViewModel.SetCanGoback(true);
            Context.PendingAgendaItems = null;
            Context.CompletedAgendaItems = null;
            Context.Materials = null;
            Context.StartRequestDetail();
            Context.ShowWebHomeworkList = false;
            FrogHelper.AddFrogItem(StudentFrog.MyLessonDetail.Event("display"));
        }

        /// <summary>
        /// The detail button appears only when the notice is cut off. An unread notice that fits is
        /// marked read at once; a truncated one stays unread until TeamNoticeDetail_OnClick opens
        /// it.
        /// </summary>
        public void UpdateUI()
        {
            var isTeamNoticeContentTooLong = IsTeamNoticeContentTooLong();
            DetailButton.Visibility = isTeamNoticeContentTooLong ? Visibility.Visible : Visibility.Collapsed;
            if (Context.TeamNoticeRead || isTeamNoticeContentTooLong) return;
            //这里的显示策略：如果没超过最大宽度，用户只要收到消息就认为消息已读
            Context.StartRequestTeamNoticeRead();
        }

        // 判断班级消息内容是否过长
        private bool IsTeamNoticeContentTooLong()
        {
            // UpdateLayout runs first so ActualWidth reflects the newly bound text.
            TeamNoticeContentTextBlock.UpdateLayout();
            var actualWidth = TeamNoticeContentTextBlock.ActualWidth;
            // Truncation only happens with trimming on and wrapping off; in any other setup the
            // text is never reported as too long.
            if (TeamNoticeContentTextBlock.TextTrimming == TextTrimming.None) return false;
            if (TeamNoticeContentTextBlock.TextWrapping != TextWrapping.NoWrap) return false;

            // Measuring with unbounded space gives the width the full text needs. DesiredSize
            // includes the margins, so they are added to ActualWidth before comparing. Example:
            // actual 300, margins 5+5, desired 320 → 310 < 320, so the text is too long.
            TeamNoticeContentTextBlock.Measure(new Size(Double.MaxValue, Double.MaxValue));
            var desiredWidth = TeamNoticeContentTextBlock.DesiredSize.Width;

            return actualWidth + TeamNoticeContentTextBlock.Margin.Left + TeamNoticeContentTextBlock.Margin.Right < desiredWidth;
        }

        /// <summary>
        /// Teardown order: message registrations first, then any in-flight entry agent, then the
        /// web views and view model via Cleanup.
        /// </summary>
        private void LessonHomePage_OnUnloaded(object sender, RoutedEventArgs e)
        {
            Messenger.Default.Unregister(this);
            _episodeEntryAgent?.Cleanup();

            Cleanup();
        }

        private void TeamNoticeDetail_OnClick(object sender, RoutedEventArgs e)
        {
            // Opening the full notice counts as reading it. The flag is set locally right away, so
            // a second click sends no further read request.
            if (!Context.TeamNoticeRead)
            {
                Context.StartRequestTeamNoticeRead();
                Context.TeamNoticeRead = true;
            }
            UIHelper.RunInUIThread(() =>
            {
                var dialog = new TeamNoticeWindow(Context.TeamNotice.Mentor.Shortname,
                    Context.TeamNoticeTime, Context.TeamNotice.Content) { Owner = Application.Current.MainWindow };
                dialog.ShowDialog();
            });
        }

        private void EnterRoomButton_OnClick(object sender, RoutedEventArgs e)
        {
            // The button's DataContext is its agenda row; any other context is ignored.
            var agendaItem = (sender as FrameworkElement).DataContext as LessonHomePageAgendaItem;
            if (agendaItem == null)
            {
                return;
            }

            TryEnterRoom(sender, agendaItem);
        }

        /// <summary>
        /// There are three routes. A TextBlock sender is a back-door entry, allowed only when
        /// BackDoorConfig.CanEnterRoom is set. Episode items pass team and phase checks before
        /// entering. Other items open their exam report when a user report exists, and their
        /// JamDetailPage otherwise.
        /// </summary>
        private void TryEnterRoom(object sender, LessonHomePageAgendaItem item)
        {
            // The entry work is deferred so it runs only on the branches that allow it. It shows
            // loading and starts a fresh agent; the matching HideLoading comes from OnEpisodeError
            // or OnTeamRequestComplete.
            Action action = () =>
            {
                var episodeId = item.BasicAgenda.Id;
                ShowLoading();
                _episodeEntryAgent?.Cleanup();
                _episodeEntryAgent = new EpisodeEntryAgent(episodeId)
                {
                    ErrorHandler = OnEpisodeError,
                    CompleteHandler = (episode, teams, pageName) => OnTeamRequestComplete(episode, teams, pageName, item)
                };
                _episodeEntryAgent.StartAgent();
            };

            // This is an exact type check, so a call from EnterReplayRoom, which passes the page
            // as sender, falls through to the episode branch.
            if (sender.GetType() == typeof(TextBlock))
            {
                if (BackDoorConfig.CanEnterRoom)
                {
                    action.Invoke();
                }
            }
            else if (item.BasicAgenda.Type.IsEpisode())
            {
                var lesson = Context.LessonDetail;
                // For a lesson with a mentor, non-1V1 episodes need the student to be assigned to
                // a team first.
                if (!item.BasicAgenda.Category.Is1V1() && lesson != null && lesson.WithMentor && lesson.Team == null)
                {
                    ShowToast("分班后才可以进入教室", true);
                }
                else if (item.BasicAgenda.Phase == EpisodePhase.CountDown)
                {
                    // During countdown the room is not open yet. The toast says tutorial
                    // categories open 30 minutes before class and all others 10 minutes before.
                    var episodeCategory = item.BasicAgenda.Category;
                    switch (episodeCategory)
                    {
                        case EpisodeCategory.Tutorial:
                        case EpisodeCategory.TutorialJunior:
                            ShowToast("教室将在课前30分钟开放", true);
                            break;
                        default:
                            ShowToast("教室将在课前10分钟开放", true);
                            break;
                    }
                }
                else
                {
                    action.Invoke();
                }
            }
            else
            {
                // Opening the report also stamps the item as read; the detail-page path does not.
                if (item.AgendaLabel != null && item.AgendaLabel.UserJamReportCreated)
                {
                    MakeEpisodeRead(item.BasicAgenda.Id);
                    NavigationService?.Navigate(new ExamReportPage(item.BasicAgenda.Id, Context.LessonDetail.Id, item.BasicAgenda.Title));
                }
                else
                {
                    NavigationService?.Navigate(new JamDetailPage(item, Context.LessonDetail));
                }
            }
        }

        private void CommentButton_OnClick(object sender, RoutedEventArgs e)
        {
            var agendaItem = (sender as Hyperlink).DataContext as LessonHomePageAgendaItem;
            if (agendaItem == null)
            {
                return;
            }

            // 已经评价过
            if (agendaItem.HasComment)
            {
                // An already-commented item shows the read-only comment. If the agenda carries no
                // teacher, the lesson's first teacher is used instead.
                var episodeDetailVo = agendaItem.BasicAgenda.ToEpisodeDetailVo();
                if (episodeDetailVo.Teacher == null)
                {
                    episodeDetailVo.Teacher = Context.LessonDetail.Teachers.First();
                }
                var dialog = new DisplayCommentWindow(episodeDetailVo){Owner = Application.Current.MainWindow};
                dialog.ShowDialog();
                return;
            }

            // Otherwise posting needs qualification, and a refusal shows the item's own error
            // message.
            if (agendaItem.CommentQualification)
            {
                ShowPostCommentWindow(agendaItem);
            }
            else
            {
                ShowToast(agendaItem.CommentErrorMessage, true);
            }
        }

        /// <summary>
        /// Also reached from the view model through ShowPostCommentAction. On completion it
        /// re-fetches the comment summary for this one episode and copies the result back into the
        /// row, so its bindings switch to the commented state.
        /// </summary>
        private void ShowPostCommentWindow(LessonHomePageAgendaItem item)
        {
            var episodeDetailVo = item.BasicAgenda.ToEpisodeDetailVo();
            if (episodeDetailVo.Teacher == null)
            {
                episodeDetailVo.Teacher = Context.LessonDetail.Teachers.First();
            }
            var dialog = new PostCommentWindow(episodeDetailVo, item.SupportTag)
            {
                Completed = () =>
                {
                    ShowToast("评价成功", true);
                    var api = new CommentSummaryApi
                    {
                        CompleteHandler = result =>
                        {
                            // Exactly one id was posted, so the first result is taken as this
                            // item's.
                            var commentVoResult = result.First();
                            item.CommentReady = true;
                            item.HasComment = commentVoResult.HasComment;
                            item.SupportTag = commentVoResult.Qualification.SupportTag;
                            item.CommentQualification = commentVoResult.Qualification.Qualification;
                            item.CommentErrorMessage = commentVoResult.Qualification.Message;
                        }
                    };
                    api.StartPost(new { ids = new[] { item.BasicAgenda.Id } });
                },
                Owner = Application.Current.MainWindow
            };
            dialog.ShowDialog();
        }

        /// <summary>
        /// Each tab does its own deferred work. Web tabs load if a load was postponed and recheck
        /// connectivity every time. Materials are requested while still null. Agenda tabs refresh
        /// only when the view model's ShouldRefresh is set.
        /// </summary>
        private void TabControl_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_firstTabControlnSelectionChanged)
            {
                _firstTabControlnSelectionChanged = false;
                return;
            }

            if (RankTab.IsSelected)
            {
                FrogHelper.AddFrogItem(StudentFrog.MyLessonDetail.Click("rankingList"));
                if (!String.IsNullOrWhiteSpace(Context.LessonDetail?.RankListUrl) && _shouldLoadRankListWebView)
                {
                    LoadWebView(Context.LessonDetail.RankListUrl, RankListWebViewName);
                }

                RankListWebView.CheckInternetConnected();
            }

            if (LessonUserReportTab.IsSelected)
            {
                if (!String.IsNullOrWhiteSpace(Context.LessonDetail?.LessonUserReportState?.Url) && _shouldLoadUserReportWebView)
                {
                    LoadWebView(Context.LessonDetail.LessonUserReportState.Url, UserReportWebViewName);
                }

                UserReportWebView.CheckInternetConnected();
            }

            // Null materials means they have not been fetched since the last page load; OnLoaded
            // resets them to null.
            if (MaterialTab.IsSelected && Context.LessonDetail != null && Context.Materials == null)
            {
                Context.StartRequestMaterial();
            }


            if (PendingAgendaTab.IsSelected || FinishedAgendaTab.IsSelected)
            {
                if (Context.ShouldRefresh)
                {
                    Context.StartRequestDetail();
                }
            }

            if (HomeworkTab.IsSelected)
            {
                if (!String.IsNullOrWhiteSpace(Context.LessonDetail?.HomeworkListUrl) && _shouldLoadHomeworkListWebView)
                {
                    LoadWebView(Context.LessonDetail.HomeworkListUrl, HomeworkListWebViewName);
                }

                HomeworkListWebView.CheckInternetConnected();
            }
        }

        private void MaterialDownloadButton_OnClick(object sender, RoutedEventArgs e)
        {
            FrogHelper.AddFrogItem(StudentFrog.MyLessonDetail.Click("courseData"));

            var material = (sender as Button)?.DataContext as EpisodeMaterialVo;
            if (material == null)
            {
                return;
            }
            // The material URL opens in the system default browser, not inside the page.
            LauncherUtil.LaunchUrlWithDefaultBrowser(material.Url);
        }

        private void NetworkErrorHintControl_OnRefresh(NetworkErrorHintControl sender)
        {
            // Two kinds of hint control share this handler. The materials one retries materials;
            // any other retries the detail request. Each hint is collapsed before its retry
            // starts.
            if (sender.Equals(MaterialNetworkErrorControl))
            {
                Context.NetworkErrorHintVisibilityForMaterials = Visibility.Collapsed;
                Context.StartRequestMaterial();
            }
            else
            {
                Context.NetworkErrorHintVisibilityForAgendaItem = Visibility.Collapsed;
                Context.StartRequestDetail();
            }
        }

        /// <summary>
        /// Runs its body on the UI thread. For a hidden tab it only records the pending load and
        /// returns; for the visible tab it clears the flag and loads. The rank list routes link
        /// navigations to OpenWebView. The homework list uses the page's loading overlay and
        /// reveals itself instead of scrolling to top. The user report uses the defaults.
        /// </summary>
        private void LoadWebView(string path, string viewName)
        {
            UIHelper.RunInUIThread(() =>
            {
                var webView = FindName(viewName) as WebViewControl;

                ILoadingService loadingService = null;
                Action scrollTopAction = ScrollViewToTop;
                Action<string> navigateHandle = null;
                var height = 1400;
                if (viewName == RankListWebViewName)
                {
                    if (!RankTab.IsSelected)
                    {
                        _shouldLoadRankListWebView = true;
                        return;
                    }
                    navigateHandle = OpenWebView;
                    _shouldLoadRankListWebView = false;
                }
                else if (viewName == HomeworkListWebViewName)
                {
                    if (!HomeworkTab.IsSelected)
                    {
                        _shouldLoadHomeworkListWebView = true;
                        return;
                    }

                    scrollTopAction = EnableWebHomeworkList;
                    loadingService = this;
                    _shouldLoadHomeworkListWebView = false;
                }
                else if (viewName == UserReportWebViewName)
                {
                    if (!LessonUserReportTab.IsSelected)
                    {
                        _shouldLoadUserReportWebView = true;
                        return;
                    }
                    _shouldLoadUserReportWebView = false;
                }

                // The page is passed twice more as toast and navigation services. SetScrollEnable
                // lets the page content switch outer scrolling off.
                webView?.Load(path, VerticalAlignment.Top, VerticalAlignment.Top, height, SetScrollEnable, navigateHandle, scrollTopAction, this, this, loadingService);
            });
        }

        private void ScrollViewToTop()
        {
            UIHelper.RunInUIThread(() => { ScrollView.ScrollToTop(); });
        }

        private void EnableWebHomeworkList()
        {
            UIHelper.RunInUIThread(() =>
            {
                Context.ShowWebHomeworkList = true;
            });
        }

        /// <summary>
        /// Called back by the web view; false makes ScrollView_OnScrollChanged undo outer
        /// scrolling.
        /// </summary>
        private void SetScrollEnable(bool enable)
        {
            _shouldScroll = enable;
        }

        /// <summary>
        /// Only one dialog web view exists at a time, so the container is cleared before the new
        /// one is added.
        /// </summary>
        private void OpenWebView(string url)
        {
            UIHelper.RunInUIThread(() =>
            {
                DialogWebViewContainer.Children.Clear();
                DialogWebViewContainer.Children.Add(new DialogWebViewControl(url));
            });
        }

        private void OnEpisodeError(ApiErrorMessage message)
        {
            UIHelper.RunInUIThread(() =>
            {
                HideLoading();
                ShowToast("进入教室异常，请重试", true);
            });
        }

        /// <summary>
        /// Loading is hidden before navigating. The team handed on is Context.LessonDetail.Team,
        /// alongside the agent's team list.
        /// </summary>
        private void OnTeamRequestComplete(EpisodeDetailVo episode, List<TeamVo> teams, string pageName, LessonHomePageAgendaItem item)
        {
            HideLoading();
            UIHelper.RunInUIThread(() => Navigate(episode, pageName, Context.LessonDetail.Team, teams, item));
        }

        private void Navigate(EpisodeDetailVo episode, string pageName, TeamVo team, List<TeamVo> teams, LessonHomePageAgendaItem item)
        {
            // When the clock check fails, entry is refused. The hint names the room or the replay
            // depending on whether the pending tab is selected.
            if (TimeManager.IsTimeAsynchronized(_oneMonthTimeSpanTicks))
            {
                var hintString = PendingAgendaTab.IsSelected ? "设备的日期和时间不正确，无法进教室" : "设备的日期和时间不正确，无法进回放";
                HideLoading();
                ShowToast(hintString, true);
                return;
            }

            // The episode id goes into the crash report info before any page is built.
            Tutor.Logic.Crash.Crash.CrashReportInfo.EpisodeId = episode.Id;
            // Without a page name no room page can be chosen, so entry stops with a retry hint.
            if (pageName == null)
            {
                var hintString = PendingAgendaTab.IsSelected ? "进入教室异常，请重试" : "查看回放异常，请重试";
                HideLoading();
                ShowToast(hintString, true);
                return;
            }

            var live = episode.Status == EpisodeStatus.Live;
            if (live)
            {
                FrogHelper.AddFrogItem(StudentFrog.MyLessonDetail.Click("enterClass"));
            }
            else
            {
                FrogHelper.AddFrogItem(StudentFrog.MyLessonDetail.Click("enterPlayback"));
                // A non-live episode opened from the pending tab has already ended. The user is
                // told to watch the replay later, and details are requested again through the
                // message box callback.
                if (PendingAgendaTab.IsSelected)
                {
                    TutorMessageBox.Show(Application.Current.MainWindow, "课程已结束，你可以在课后观看回放", "", "", "", null, () =>
                    {
                        Context.StartRequestDetail();
                    });
                    return;
                }
            }

            // Replay progress is clamped to [0,1], e.g. 1.2 → 1, −0.1 → 0, missing → 0. SeekNpt
            // defaults to 0 and is set by EnterReplayRoom.
            var progress = Math.Min(1, Math.Max(0, item?.AgendaLabel?.ReplayProgress?.Progress ?? 0));
            var seekNpt = item?.SeekNpt ?? 0;
            MakeEpisodeRead(episode.Id);
            // Only live pages receive the sorted agenda; replay pages get null.
            NavigationService?.Navigate(CreateRoomPage(pageName, episode, team, teams, live ? Context.SortedAgendaItems : null, Context.LessonDetail, progress, seekNpt));
        }

        /// <summary>The room page EpisodeEntryAgent.RoomPageName names.</summary>
        public static Page CreateRoomPage(string pageName, EpisodeDetailVo episode, TeamVo team, List<TeamVo> teams,
            AgendaItemVo[] pendingAgendaItems, LessonDetailVo lessonDetail, double progress, long seekNpt)
        {
            // Matches the page class name. Live pages take team data, and replay pages take
            // progress and seek position. An unknown name returns null, which Navigate passes on
            // unchanged.
            switch (pageName)
            {
                case nameof(TutorialLivePage): return new TutorialLivePage(episode);
                case nameof(XiaoSmallLivePage): return new XiaoSmallLivePage(episode, team, teams, pendingAgendaItems, false, false);
                case nameof(ZhongSmallLivePage): return new ZhongSmallLivePage(episode, team, teams, pendingAgendaItems, false, false);
                case nameof(XiaoLargeLivePage): return new XiaoLargeLivePage(episode, team, teams, pendingAgendaItems, false, lessonDetail, false);
                case nameof(ZhongLargeLivePage): return new ZhongLargeLivePage(episode, team, teams, pendingAgendaItems, false, lessonDetail, false);
                case nameof(XiaoLargeEngLivePage): return new XiaoLargeEngLivePage(episode, team, teams, pendingAgendaItems, false, lessonDetail, false);
                case nameof(XiaoLargeForeLivePage): return new XiaoLargeForeLivePage(episode, team, teams, pendingAgendaItems, false, lessonDetail, false);
                case nameof(TutorialReplayPage): return new TutorialReplayPage(episode, progress, seekNpt);
                case nameof(XiaoSmallReplayPage): return new XiaoSmallReplayPage(episode, progress, seekNpt);
                case nameof(ZhongSmallReplayPage): return new ZhongSmallReplayPage(episode, progress, seekNpt);
                case nameof(XiaoLargeReplayPage): return new XiaoLargeReplayPage(episode, team, teams, progress, seekNpt);
                case nameof(ZhongLargeReplayPage): return new ZhongLargeReplayPage(episode, team, teams, progress, seekNpt);
                case nameof(XiaoLargeEngReplayPage): return new XiaoLargeEngReplayPage(episode, team, teams, progress, seekNpt);
                case nameof(XiaoLargeForeReplayPage): return new XiaoLargeForeReplayPage(episode, team, teams, progress, seekNpt);
            }
            return null;
        }

        private void MakeEpisodeRead(int episodeId)
        {
            // Posts a "read" stamp for the episode; the result is neither awaited nor checked.
            var markApi = new StampEpisodeAndJamApi(episodeId: episodeId, stampCode: "read");
            markApi.StartPost();
        }

        private void RankListWebView_OnGotFocus(object sender, RoutedEventArgs e)
        {
            // All three focus handlers re-apply the current vertical offset, so the scroll
            // position stays where it is when a web view gets focus.
            ScrollView.ScrollToVerticalOffset(ScrollView.VerticalOffset);
        }

        private void UserReportWebView_OnGotFocus(object sender, RoutedEventArgs e)
        {
            ScrollView.ScrollToVerticalOffset(ScrollView.VerticalOffset);
        }

        private void HomeworkWebView_OnGotFocus(object sender, RoutedEventArgs e)
        {
            ScrollView.ScrollToVerticalOffset(ScrollView.VerticalOffset);
        }

        private void ScrollView_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // While scrolling is disabled, a change is reverted by scrolling back by
            // VerticalChange. The toggle flips on each event, so the change raised by that revert
            // is not reverted again. Example: offset goes 100→140, change 40, revert to 100; the
            // next event is skipped.
            if (!_shouldScroll && _scrollToggle)
            {
                ScrollView.ScrollToVerticalOffset(e.VerticalOffset - e.VerticalChange);
            }

            if (!_shouldScroll)
            {
                _scrollToggle = !_scrollToggle;
            }
        }

        public void ShowLoading()
        {
            UIHelper.RunInUIThread(() =>
            {
                // Reference counted: two ShowLoading calls need two HideLoading calls before the
                // overlay hides.
                if (_loadingServiceLoadingCount == 0)
                {
                    TutorLoading.Show(LayoutRoot, TutorLoadingStyle.Normal, "正在加载中...", true);
                }

                ++_loadingServiceLoadingCount;
            });
        }

        public void HideLoading()
        {
            UIHelper.RunInUIThread(() =>
            {
                // Extra HideLoading calls leave the count at zero instead of driving it negative.
                // This matters when both OnTeamRequestComplete and a failed check in Navigate hide
                // loading once each.
                if (_loadingServiceLoadingCount > 0)
                {
                    --_loadingServiceLoadingCount;
                }

                if (_loadingServiceLoadingCount == 0)
                {
                    TutorLoading.Hide(LayoutRoot);
                }
            });
        }

        public void ShowToast(string content, bool autoHide = true)
        {
            UIHelper.RunInUIThread(() =>
            {
                TutorToastMessage.Show(LayoutRoot, content, autoHide);
            });
        }

        public void HideToast()
        {
            UIHelper.RunInUIThread(() =>
            {
                TutorToastMessage.Hide(LayoutRoot);
            });
        }

        public void GoBack()
        {
            UIHelper.RunInUIThread(() =>
            {
                NavigationService?.GoBack();
            });
        }

        /// <summary>
        /// Called through INavigationService with a URL string; the target page type decides which
        /// query parameters are read. Homework reports prefer a reportUrl web page, and otherwise
        /// need both ids to parse as non-zero. Quiz and answer-analysis pages need their URL
        /// parameter. A null page type shows a hint about finishing homework on the answer sheet
        /// first.
        /// </summary>
        public void Navigate(object content, Type pageType)
        {
            if (pageType == typeof(LessonHomeworkReportPage))
            {
                int homeworkId, episodeId;
                var dic = HttpUtility.ParseQueryString(new Uri(content as string ?? string.Empty).Query);
                int.TryParse(dic["homeworkId"], out homeworkId);
                int.TryParse(dic["episodeId"], out episodeId);
                var reportUrl = dic["reportUrl"];
                if (!string.IsNullOrEmpty(reportUrl))
                {
                    UIHelper.RunInUIThread(() =>
                    {
                        NavigationService?.Navigate(new LessonHomeworkReportWebPage(reportUrl));
                    });
                }
                else if (homeworkId != 0 && episodeId != 0)
                {
                    UIHelper.RunInUIThread(() =>
                    {
                        NavigationService?.Navigate(new LessonHomeworkReportPage(homeworkId, episodeId, Context.LessonDetail.Id));
                    });
                }
            }
            else if (pageType == typeof(QuizPage))
            {
                var dic = HttpUtility.ParseQueryString(new Uri(content as string ?? string.Empty).Query);
                var exerciseUrl = dic["exerciseUrl"];
                if (!string.IsNullOrEmpty(exerciseUrl))
                {
                    UIHelper.RunInUIThread(() =>
                    {
                        NavigationService?.Navigate(new QuizPage(QuizType.Homework, Context.LessonDetail.Id, exerciseUrl));
                    });
                }
            }
            else if (pageType == typeof(AnswerAnalysisPage))
            {
                var analysisUrl = HttpUtility.ParseQueryString(new Uri(content as string ?? string.Empty).Query)["analysisUrl"];
                if (!string.IsNullOrEmpty(analysisUrl))
                {
                    int questionIndex;
                    // The start parameter is read from the analysis URL string itself; if it is
                    // absent or not a number, questionIndex stays 0.
                    int.TryParse(HttpUtility.ParseQueryString(analysisUrl)["start"], out questionIndex);
                    UIHelper.RunInUIThread(() =>
                    {
                        NavigationService?.Navigate(new AnswerAnalysisPage(analysisUrl, questionIndex));
                    });
                }
            }
            else if (pageType == null)
            {
                UIHelper.RunInUIThread(() =>
                {
                    TutorMessageBox.Show(Application.Current.MainWindow, 
                        "请先在答题卡完成课后作业，然后在猿辅导app上拍照上传答题卡", 
                        "提示", "", "", null, null);
                });
            }
        }

        private void ReplayMark_OnClick(object sender, RoutedEventArgs e)
        {
            var agendaItem = (sender as Hyperlink).DataContext as LessonHomePageAgendaItem;
            // A missing row and a row with zero marks both show the no-marks toast.
            if (agendaItem == null || agendaItem.BasicAgenda.ReplayMarkCount == 0)
            {
                TutorToastMessage.Show(LayoutRoot, "本课程听课过程中没有打过任何标记", true);
                return;
            }
            // The dialog receives the lesson id, the episode id and the page itself, and is owned
            // by the page's containing window.
            var dialog = new ReplayMarksWindow(Context.LessonDetail.Id, agendaItem.BasicAgenda.Id, this)
            {
                Owner = this.GetContainerWindow()
            };
            dialog.ShowDialog();
            FrogHelper.AddFrogItem("/click/myLessonDetail/viewMark");
        }

        /// <summary>
        /// Looks up the episode among the completed items only; unknown ids are ignored. The seek
        /// position is stored on the row, where Navigate reads it. The page is passed as sender, so
        /// the TextBlock back-door branch is skipped.
        /// </summary>
        public void EnterReplayRoom(int episodeId, long npt)
        {
            LessonHomePageAgendaItem homePageAgendaItem = null;

            foreach (var agendaItem in Context.CompletedAgendaItems)
            {
                if (agendaItem.BasicAgenda.Id == episodeId)
                {
                    homePageAgendaItem = agendaItem;
                    break;
                }
            }

            if (homePageAgendaItem == null) return;

            homePageAgendaItem.SeekNpt = npt;
            TryEnterRoom(this, homePageAgendaItem);
        }

        /// <summary>
        /// Also called from OnUnloaded. It disposes all three web views, then cleans up the view
        /// model.
        /// </summary>
        public void Cleanup()
        {
            RankListWebView.Dispose();
            UserReportWebView.Dispose();
            HomeworkListWebView.Dispose();
            Context.Cleanup();
        }
    }
}
