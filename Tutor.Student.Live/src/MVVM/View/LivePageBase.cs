/*
 * Base page for live class screens. It turns engine messages into loading notices,
 * connection-phase text, error-center calls and usage events. It plays the class bell and uses the
 * engine-assigned bell id to tell which play-ended callback belongs to it. When class ends, it
 * picks the next agenda item that is already open and navigates to a page chosen first by live
 * category, then by category, or it goes back. `_requestedBellId` and the room/audio loading
 * tokens are shared state. `PlayRing` sets the bell id, and both `Reconnect` and the matching
 * callback clear it. `Reconnect` adds the room notice and `OnEngineConnected` removes it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Tutor.EngineWrapper;
using Tutor.Foundation.File.Simple;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Json;
using Tutor.Foundation.Service;
using Tutor.Foundation.Util;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic;
using Tutor.Logic.Crash;
using Tutor.Logic.Frog;
using Tutor.Logic.Live;
using Tutor.Logic.API;
using EngineManager = Tutor.Logic.Live.EngineManager;
using Tutor.Logic.Message;
using Tutor.Logic.RealTimeLog;
using Tutor.Logic.URL;
using Tutor.Logic.ViewModel;
using Tutor.Student.API;
using Tutor.Student.Const;
using Tutor.Student.MVVM.Control;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.MVVM.ViewModel;
using Tutor.UI.Control;
using TutorEngineAdapter.sylafen;

namespace Tutor.Student.MVVM.View
{
    /// <summary>
    /// Subclasses supply `DialogGrid`, `NightMode` and the agenda, team and lesson data.
    /// `NavigateNextEpisode` hands this data straight to the next page.
    /// </summary>
    public class LivePageBase : RoomPageBase, ILoadH5Service
    {
        // 铃音 ID
        private int? _requestedBellId;

        // 对话框
        protected virtual Grid DialogGrid { get; set; }

        // 夜间模式
        protected virtual bool NightMode { get; set; }

        // 当日上完剩余的未上课程
        protected AgendaItemVo[] PendingAgendaItems { get; set; }

        // 小组数据
        protected TeamVo Team { get; set; }

        // 所有小组数据
        protected List<TeamVo> Teams { get; set; }

        // 所有课程集数据
        protected LessonDetailVo LessonDetail { get; set; }

        // 上课榜单
        protected MentorRankWindow MentorRankWindow { get; set; }

        public LivePageBase()
        {
        }

        /// <summary>
        /// The error center's `LoadingClearHandler` moves to the UI thread, so the error center may
        /// call it from any thread, and it empties every notice on the stack.
        /// </summary>
        public LivePageBase(EpisodeDetailVo episode) : base(episode)
        {
            ErrorCenter = new StudentErrorCenter(this, this)
            {
                LoadingClearHandler = () => {
                    UIHelper.RunInUIThread(() => {
                        LoadingStack?.Clear();
                    });
                }
            };

        }

        /// <summary>
        /// The engine fills in the bell id through the `ref` argument. Keeping that id lets
        /// `OnBellPlayEnded` ignore callbacks for any other bell.
        /// </summary>
        protected void PlayRing()
        {
            var ringFilePath = Path.Combine(FileHelper.GetTutorResourceFolder(), "ring.mp3");
            var tuple = EngineManager.LiveEngineTuple;
            EngineLogger.Info("StartPlayingBell");
            uint id = 0;
            tuple?.RingBell(ringFilePath, ref id);
            // When no engine tuple exists, `id` stays 0 and 0 is stored as the requested bell.
            _requestedBellId = (int)id;
        }

        protected void OnRankButtonClicked(object sender, RoutedEventArgs e)
        {
            //防止多次点击打开新窗口
            if (MentorRankWindow?.IsLoaded == true)
            {
                return;
            }

            // Only large-class view models get a ranking window. On other pages the click does
            // nothing.
            if (!(DataContext is LargeLivePageViewModelBase))
            {
                return;
            }

            // The main window is the owner, so the ranking window stays above it and closes along
            // with it.
            MentorRankWindow = new MentorRankWindow
            {
                Owner = Application.Current.MainWindow
            };
            MentorRankWindow.Show();
        }

        // The large pages' stroke layers hand their size to the courseware and the strokes (the
        // small pages have their own handler).
        protected void OnCanvasSizeChanged(object sender, SizeChangedEventArgs e)
        {
            var context = (LargeLivePageViewModelBase)DataContext;
            context.PdfContent.InitKeynoteAreaSize(e.NewSize.Width, e.NewSize.Height);
            context.Canvas.RedrawCurrentPage(e.NewSize.Width, e.NewSize.Height);
        }

        protected void OnPageUnloadedBase()
        {
            base.OnPageUnloadedBase();
            // Closes the ranking window together with the page.
            MentorRankWindow?.Close();
        }

        /// <summary>
        /// Removes the room notice that `Reconnect` added, marks the error center as connected and
        /// tells the volume control. All three steps run on the UI thread.
        /// </summary>
        protected virtual void OnEngineConnected()
        {
            UIHelper.RunInUIThread(() =>
            {
                LoadingStack.RemoveLoading(RoomLoadingToken);

                ErrorCenter.EngineConnected = true;

                Volume.OnConnected();
            });
        }

        protected virtual void OnEngineConnectFailed() { }

        protected void OnEngineError(EngineErrorMessage message)
        {
            // These three codes also run the connect-failed hook. Every error is still logged and
            // passed to the error center below.
            switch (message.ErrorCode)
            {
                case CombineErrorCode.LoginError:
                case CombineErrorCode.CreateEngineFailed:
                case CombineErrorCode.StartEngineError:
                    OnEngineConnectFailed();
                    break;
            }

            // The code and subcode are joined as text, so code 12 with subcode 3 is logged as
            // "123".
            var code = (int) message.ErrorCode;
            RealTimeLogger.LogEvent(FrogEnv.Event("enterRoom"),
                new Dictionary<string, string> {{"errorCode", $"{code}{message.SubCode}"}});

            // `HandleErrorNeedToDo` acts on whatever the error center decides for this episode.
            HandleErrorNeedToDo(ErrorCenter.OnEngineError(message, Episode.Id));
        }

        protected void OnEngineQos(EngineMessage message)
        {
            // QoS results are judged against both the current user id and the teacher id.
            HandleErrorNeedToDo(ErrorCenter.OnEngineQos(message, UserInfoService.User.Id, Episode.Teacher.Id));
        }

        protected override void Reconnect()
        {
            base.Reconnect();

            UIHelper.RunInUIThread(() =>
            {
                // The notice stays up until `OnEngineConnected` removes the same token. Clearing
                // the bell id means a play-ended callback from before the reconnect no longer
                // triggers `OverrideOnBellPlayEnded`.
                LoadingStack.AddLoading(TutorLoadingStyle.Tutor, "教室重连中...", RoomLoadingToken, RoomLoadingPriority);
                _requestedBellId = null;
            });
        }

        protected virtual void OnEngineReconnect(EngineMessage message)
        {
            HandleErrorNeedToDo(ErrorCenter.OnEngineReconnect(message));
        }

        /// <summary>
        /// Any earlier dialog is replaced, so the grid holds at most one web view at a time.
        /// closeAction runs when the web page closes the dialog.
        /// </summary>
        public void ShowH5Dialog(string url, Action closeAction = null)
        {
            UIHelper.RunInUIThread(() => {    
                var dialog = new DialogWebViewControl(url, true);
                ((WebPageBrowserBase)dialog.Content).CloseAction += closeAction;
                DialogGrid.Children.Clear();
                DialogGrid.Children.Add(dialog);
            });
        }

        void ILoadH5Service.ShowH5Dialog(string url) => ShowH5Dialog(url);

        /// <summary>
        /// A sub view model asks for an H5 dialog: the whole address in Path as it is, else the page
        /// named by Path, or else by the kind ("sign-in" for SignIn), with the speaking result
        /// (stars, coins) as parameters; the message's CloseAction runs when the dialog closes.
        /// </summary>
        protected void OnDialogMessage(H5DialogMessage message)
        {
            // The dialog's path: the message's own, else its type in kebab case.
            var path = !string.IsNullOrEmpty(message.Path)
                ? message.Path
                : System.Text.RegularExpressions.Regex.Replace(message.Type.ToString(), "(?<=[a-z])([A-Z])", "-$1").ToLowerInvariant();
            var extraParams = new Dictionary<string, string>();
            if (message.Data is Tuple<int, int> speaking)
            {
                extraParams["starCount"] = speaking.Item1.ToString();
                extraParams["coinCount"] = speaking.Item2.ToString();
            }
            var url = Uri.TryCreate(path, UriKind.Absolute, out _) ? path : UrlFactory.FormatH5DialogUrl(path, Episode.Id, Team?.TeamId ?? 0, extraParams);
            ShowH5Dialog(url, message.CloseAction);
        }

        protected void OnEngineMessage(EngineMessage message)
        {
            // Engine callbacks can arrive off the UI thread. Every branch that touches UI marshals
            // through `UIHelper`.
            switch (message.Type)
            {
                case EngineMessageType.BellPlayEnded:
                    OnBellPlayEnded((int)message.Data);
                    break;

                case EngineMessageType.EngineConnected:
                    OnEngineConnected();
                    break;

                case EngineMessageType.EngineQos:
                    OnEngineQos(message);
                    break;

                // Each connecting or finished message for the data and audio links updates the
                // phase text and also goes to `OnEngineReconnect`, so the error center can track
                // the link state.
                case EngineMessageType.EngineTcpConnecting:
                    FrogHelper.AddFrogItem(FrogEnv.Event("beginNACommand"));
                    LiveInitIndicator.StepIntoPhase(LiveInitPhaseType.Live, "连接数据服务...");
                    OnEngineReconnect(message);
                    break;

                // This message marks the data service as done with a check mark and runs the
                // `OnTcpConnected` hook.
                case EngineMessageType.EngineTcpConnected:
                    FrogHelper.AddFrogItem(FrogEnv.Event("endNACommand"));
                    LiveInitIndicator.StepIntoPhase(LiveInitPhaseType.Live, "数据服务  ✓");
                    OnEngineReconnect(message);
                    OnTcpConnected();
                    break;

                case EngineMessageType.EngineUdpConnecting:
                    LiveInitIndicator.StepIntoPhase(LiveInitPhaseType.Live, "连接音频服务...");
                    OnEngineReconnect(message);
                    break;

                case EngineMessageType.EngineUdpConnected:
                    LiveInitIndicator.StepIntoPhase(LiveInitPhaseType.Live, "音频服务  ✓");
                    OnEngineReconnect(message);
                    break;
                // `Data` is cast straight to `AVServiceStatus`. A null value is handled by the
                // null check in `OnAvServiceStatusChanged`.
                case EngineMessageType.AVServiceStatusChanged:
                    OnAvServiceStatusChanged((AVServiceStatus)message.Data);
                    break;
            }
        }

        protected void OnAvServiceStatusChanged(AVServiceStatus status)
        {
            // A null status matches no case and does nothing. Audio start and stop add and remove
            // the audio notice, while video only records events.
            switch (status?.AVType)
            {
                case AudioVideoType.Audio:
                    switch (status.Status)
                    {
                        case ServiceStatus.ServiceStart:
                            FrogHelper.AddFrogItem(FrogEnv.Event("beginNAAudio"));
                            UIHelper.RunInUIThread(() =>
                                LoadingStack.AddLoading(TutorLoadingStyle.Tutor, "音频加载中...", AudioLoadingToken,
                                    AudioLoadingPriority));
                            break;
                        case ServiceStatus.SericeStop:
                            FrogHelper.AddFrogItem(FrogEnv.Event("endNAAudio"));
                            UIHelper.RunInUIThread(() => LoadingStack.RemoveLoading(AudioLoadingToken));
                            break;
                    }
                    break;
                case AudioVideoType.Video:
                    switch (status.Status)
                    {
                        case ServiceStatus.ServiceStart:
                            FrogHelper.AddFrogItem(FrogEnv.Event("beginNAVideo"));
                            break;
                        case ServiceStatus.SericeStop:
                            FrogHelper.AddFrogItem(FrogEnv.Event("endNAVideo"));
                            break;
                    }
                    break;
            }
        }

        private void OnBellPlayEnded(int bellId)
        {
            EngineLogger.Info("OnBellPlayEnded");
            UIHelper.RunInUIThread(() =>
            {
                // The comparison runs on the UI thread. A null or different id is ignored, and
                // clearing the id afterwards makes the hook run once per ring.
                if (_requestedBellId == bellId)
                {
                    OverrideOnBellPlayEnded();
                    _requestedBellId = null;
                }
            });
        }

        /// <summary>
        /// OnBellPlayEnded 的剩余逻辑
        /// </summary>
        protected virtual void OverrideOnBellPlayEnded() { }

        protected virtual void OnTcpConnected() { }

        protected void OnEndClass()
        {
            RealTimeLogger.LogEvent(FrogEnv.Event("exitRoom"),
                new Dictionary<string, string> {{"reason", "endClass"}});
            // Without an agenda list there is no next lesson, so the page always goes back.
            if (PendingAgendaItems == null)
            {
                NavigateBack();
                return;
            }

            AgendaItemVo nextAgenda = null;
            // Keeps the last item whose open time, start minus `OpenMsBeforeStart`, has passed,
            // and stops at the first one not yet open. For example, a start 10 minutes ahead with
            // 600000 ms of lead time opens now and qualifies. The early break assumes the items
            // are in start order.
            foreach (var item in PendingAgendaItems)
            {
                if (item.StartTime.AddMilliseconds(-item.OpenMsBeforeStart) <= TimeManager.Now)
                {
                    nextAgenda = item;
                }
                else { break; }
            }

            // The chosen item must be a different episode and of episode type. Otherwise the page
            // falls through to the flash-and-back path.
            if (nextAgenda != null && nextAgenda.Id != Episode.Id && nextAgenda.Type.IsEpisode())
            {
                CommonLogger.Info("logic page cleanup on start nextAgenda");
                // This page is cleaned up before the read stamp is posted and the next page is
                // built on the UI thread.
                Cleanup();
                new StampEpisodeAndJamApi(actType: "read", episodeId: nextAgenda.Id).StartPost();
                UIHelper.RunInUIThread(() => NavigateNextEpisode(nextAgenda.ToEpisodeDetailVo()));
                return;
            }

            // Sets the flash object for the episode that just ended, then goes back.
            MainWindowProvider.ViewModel.SetFlashObject(Episode.Id);
            NavigateBack();
        }

        /// <summary>
        /// Live category is checked first. Only when it matches none of the cases does `Category`
        /// decide. An episode matching neither causes no navigation, although the crash-report id
        /// is already updated.
        /// </summary>
        private void NavigateNextEpisode(EpisodeDetailVo episode)
        {
            Crash.CrashReportInfo.EpisodeId = episode.Id;
            switch (episode.LiveCategory)
            {
                case EpisodeLiveCategory.XiaoSmall:
                    NavigationService?.Navigate(new XiaoSmallLivePage(episode, Team, Teams, PendingAgendaItems, true, NightMode));
                    return;
                case EpisodeLiveCategory.ZhongSmall:
                    NavigationService?.Navigate(new ZhongSmallLivePage(episode, Team, Teams, PendingAgendaItems, true, NightMode));
                    return;
                case EpisodeLiveCategory.XiaoLarge:
                    NavigationService?.Navigate(new XiaoLargeLivePage(episode, Team, Teams, PendingAgendaItems, true, LessonDetail, NightMode));
                    return;
                case EpisodeLiveCategory.ZhongLarge:
                    NavigationService?.Navigate(new ZhongLargeLivePage(episode, Team, Teams, PendingAgendaItems, true, LessonDetail, NightMode));
                    return;
                case EpisodeLiveCategory.XiaoLargeEnglish:
                    NavigationService?.Navigate(new XiaoLargeEngLivePage(episode, Team, Teams, PendingAgendaItems, true, LessonDetail, NightMode));
                    return;
                case EpisodeLiveCategory.XiaoLargeForeign:
                    NavigationService?.Navigate(new XiaoLargeForeLivePage(episode, Team, Teams, PendingAgendaItems, true, LessonDetail, NightMode));
                    return;
            }
            // The three video-style categories open the large page, and Questioning opens the
            // small page.
            switch (episode.Category)
            {
                case EpisodeCategory.PowerGenuin:
                case EpisodeCategory.LiveVideo:
                case EpisodeCategory.PowerBoosted:
                    NavigationService?.Navigate(new XiaoLargeLivePage(episode, Team, Teams, PendingAgendaItems, true, LessonDetail, NightMode));
                    return;
                case EpisodeCategory.Questioning:
                    NavigationService?.Navigate(new XiaoSmallLivePage(episode, Team, Teams, PendingAgendaItems, true, NightMode));
                    return;
            }
        }

        public bool OnPageKillFocus()
        {
            // The result comes from the volume control losing focus.
            return Volume.OnVolumeControlKillFocus();
        }

        public bool HitTest(Point pt)
        {
            // Always reports no hit, whatever the point.
            return false;
        }

        public void DoExtraUnloadedWork()
        {
            // Runs on a background task, so the page can unload without waiting. It records the
            // day or night exit and the exit click, ends the duration timer and reports it in
            // seconds, then logs the room exit.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                var eventStr = NightMode ? FrogEnv.Event("exitNightMode") : FrogEnv.Event("exitDayMode");
                FrogHelper.AddFrogItem(eventStr, Episode.Id);
                FrogHelper.AddFrogItem(FrogEnv.Click("exit"), Episode.Id);
                var duration = FrogEnv.Duration("duration");
                duration.End();
                FrogHelper.AddFrogItem(duration.URL(), duration.InSecond());
                RealTimeLogger.LogEvent(FrogEnv.Event("exitRoom"));
            });
        }
    }
}
