/*
 * Plays back a recorded tutorial episode in a WPF page. On load it pauses keynote preloading, logs
 * entry, registers for messenger messages and asks the view model to start the replay behind a
 * loading overlay. Once the player reports it is initialized, a 200 ms timer pulls the elapsed
 * time from the view model, posts progress about once a minute and pauses at the end. Play/pause,
 * the speed menu, the slider and the arrow keys all act through StartTimer/StopTimer, the player
 * and SeekTo; after a seek, the SeekFinished message restarts the timer. API and engine errors go
 * through ErrorCenter, whose verdict either navigates back, reconnects from the current position
 * or is ignored, and Cleanup tears everything down once.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Tutor.Foundation.Const;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Json;
using Tutor.Foundation.NativeApi;
using Tutor.Foundation.Service;
using Tutor.Foundation.Util;
using Tutor.Foundation.Util.Extension;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.API;
using Tutor.Logic.API.Base;
using Tutor.Logic.Frog;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.Logic.Pdf;
using Tutor.Logic.RealTimeLog;
using Tutor.Logic.View;
using Tutor.Logic.ViewModel;
using Tutor.Student.Agent;
using Tutor.Student.Const;
using Tutor.Student.MVVM.Control;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.MVVM.Model;
using Tutor.Student.MVVM.ViewModel;
using Tutor.Student.Replay;
using Tutor.UI.Control;
using Tutor.UI.View;

namespace Tutor.Student.MVVM.View
{
    public sealed partial class TutorialReplayPage : Page, ILegacyReplayPage, ILegacyPlayPage, ILoadingService, IToastService, IMessageBoxService, IReplayLogicPage, ILogicPage, ICleanupable, IReplayPlayerStarvingStateChangedAware, IDisposable
    {
        private readonly IUserInfoService _userInfoService;
        /// <summary>
        /// Highlight brush for the selected speed item; SetSpeedButtonStatus turns the previously
        /// selected item back to white.
        /// </summary>
        private readonly SolidColorBrush _selectedColor = new SolidColorBrush(Color.FromRgb(255, 116, 0));
        /// <summary>
        /// Speed factors, indexed by position: SetSpeedButtonStatus uses the same index on
        /// SpeedListStackPanel.Children, so the buttons must appear in this order.
        /// </summary>
        private readonly List<double> _speeds = new List<double>() { 0.8, 1, 1.25, 1.5, 2 };
        /// <summary>
        /// 当前菜单是否打开
        /// </summary>
        private bool _speedPopupOpen;
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a pool thread, so UpdateElapsedTime marshals its
        /// work to the UI thread.
        /// </summary>
        private Timer _timer;
        private readonly EpisodeDetailVo _episode;
        private bool _isCleanedUp;
        /// <summary>
        /// Set at construction, so the first periodic progress post comes no sooner than a minute
        /// after the page is created.
        /// </summary>
        private long _lastUpdateProgressTimeStamp = TimeManager.UtcNowMillisecond;
        /// <summary>
        /// Set only when the player reports InitializeFinished; until then both key handlers ignore
        /// input.
        /// </summary>
        private bool _playerInitFinished;

        public TutorialReplayPage(EpisodeDetailVo episode, double progress = 0d, long initialNpt = 0)
        {
            // 初始化进入OnPageLoaded
            DataContext = Context = LiveViewModelLocator.CreateTutorialReplayPageViewModel(
                episode, this, this, this);
            InitializeComponent();
            _userInfoService = SimpleIoc.Default.GetInstance<IUserInfoService>();
            // A progress of exactly 1 means the episode was finished, so it is reset to 0 and
            // replay starts over; 1.0 becomes 0, while 0.4 stays 0.4.
            Context.InitialProgress = Math.Abs(progress - 1d) < double.Epsilon ? 0d : progress;
            Context.InitialNpt = initialNpt;
            _episode = episode;

            // Created stopped; OnReplayPlayerInitialized starts it once the player is ready.
            _timer = new Timer(200);
            _timer.Elapsed += UpdateElapsedTime;
        }

        public TutorialReplayPageViewModel Context { get; set; }
        private ErrorCenter ErrorCenter { get; set; }

        private void OnPageLoaded(object sender, RoutedEventArgs e)
        {
            // 在回放的时候暂停图片预加载
            KeynotePreloader.GetInstance().Pause();

            FrogHelper.AddFrogItem(StudentFrog.TutorialOnlinePlayback.Event("display"));
            StudentFrog.TutorialOnlinePlayback.Duration("duration").Start();

            CommonLogger.Info(string.Format("{0} Entering Room: {1}", GetType().Name, _episode.Id));
            // 实时日志 标记进入回放课程
            RealTimeLogger.LogEvent("/tutorial/replay/enterRoom");
            // Tags later client requests with the episode id and the lower-cased user type name,
            // or an empty string when the enum value has no name.
            var additionalHeaders = new Dictionary<string, string>
            {
                {"episodeId", _episode.Id.ToString()},
                {"userType", Enum.GetName(typeof(UserType), _userInfoService.User.UserType)?.ToLowerInvariant() ?? string.Empty},
            };
            LiveClientFactory.UpdateLarkHeaderExtension(additionalHeaders);

            // Keeps the display and power awake during playback; Cleanup passes false to release
            // it.
            Kernel32Api.EnableConstantDisplayAndPower(true);
            // Note：引擎初始化前就应该加载engine没有准备好的提示
            LiveInitIndicator.Init(this, LoadingState, () =>
            {
                LoadingPage.Visibility = Visibility.Collapsed;
                BottomBarArea.Visibility = Visibility.Visible;
            }, LiveInitPhaseType.LiveReplay);

            // Handlers are registered before StartReplay, so messages raised once the replay
            // starts already reach this page.
            Messenger.Default.Register<ApiErrorMessage>(this, OnApiError, false);
            Messenger.Default.Register<ReplayPlayerMessage>(this, OnReplayPlayerMessage, false);
            Messenger.Default.Register<EngineErrorMessage>(this, OnEngineError, false);
            Messenger.Default.Register<KickoutMessage>(this, OnKickout, false);
            Messenger.Default.Register<DeviceCheckerStartTestingMicrophoneMessage>(this, OnStartTestMicrophone, false);
            MenuList.ClickAboutUs += RoomPageBase.OnAboutUs;


            // Must exist before StartReplay, because the error and init handlers use ErrorCenter.
            ErrorCenter = new StudentErrorCenter(this, this);

            // Index 1 is speed 1 in _speeds, so the menu starts with normal speed highlighted.
            SetSpeedButtonStatus(1);
            Context.StartReplay();
            // The overlay stays until HideLoading runs, for example when the player leaves the
            // starving state.
            ShowLoading();
        }

        private void OnPageUnLoaded(object sender, RoutedEventArgs e)
        {
            // The player is destroyed before Cleanup, which posts the final progress and cleans up
            // the view model.
            Context.DestroyPlayer();
            MenuList.ClickAboutUs -= RoomPageBase.OnAboutUs;
            TutorMessageBox.Hide(this.GetContainerWindow());
            Cleanup();
        }

        public bool OnPageKillFocus()
        {
            // Returns true when either control consumed the focus loss; because of ||, the speed
            // popup is checked only when the volume control returns false.
            return VolumeControl.OnVolumeControlKillFocus()
                   || OnPlaySpeedButtonKillFocus();
        }

        private void OnReplayPlayerMessage(ReplayPlayerMessage message)
        {
            switch (message.MessageType)
            {
                case ReplayPlayerMessageType.InitializeFinished:
                    OnReplayPlayerInitialized();
                    break;

                case ReplayPlayerMessageType.EOF:
                    StopTimer();
                    break;

                case ReplayPlayerMessageType.SeekFinished:
                    // The cast assumes every SeekFinished message carries a
                    // TutorialReplaySimulateRoom.
                    var simulateRoom = (TutorialReplaySimulateRoom)message.SimulateRoom;
                    OnSeekFinished(simulateRoom);
                    break;
            }
        }

        private void OnReplayPlayerInitialized()
        {
            // Starts the timer, marks the engine connected for ErrorCenter, enables the key
            // handlers and then plays, but only if ReplayEngineTuple exists.
            StartTimer();
            ErrorCenter.EngineConnected = true;
            _playerInitFinished = true;
            // 引擎初始化成功后才播放
            EngineManager.ReplayEngineTuple?.Play();
        }

        private void OnSeekFinished(TutorialReplaySimulateRoom simulateRoom)
        {
            var pageModel = Context.DataModel;
            // After a seek, the document shows the page the data model now reports, and the timer
            // stopped before the seek resumes.
            Context.PdfContent.ShowPage(pageModel.CurrentPageId);
            StartTimer();
        }

        private void HandleErrorNeedToDo(ErrorNeedTodo todo)
        {
            switch (todo)
            {
                case ErrorNeedTodo.Goback:
                    NavigateBack();
                    break;
                case ErrorNeedTodo.ReConnect:
                    ShowLoading();
                    // Reconnect restarts the replay at the current elapsed time rather than at the
                    // original start point.
                    Context.InitialNpt = Context.ElapsedTime;
                    Context.StartReplay();
                    break;
                case ErrorNeedTodo.Ignore:
                    break;
                default:
                    // Any verdict outside the three handled values throws.
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void OnApiError(ApiErrorMessage message)
        {
            // ErrorCenter is consulted on the UI thread because its verdict may navigate or show
            // the loading overlay.
            UIHelper.RunInUIThread(() =>
            {
                var todo = ErrorCenter.OnApiError(message);
                HandleErrorNeedToDo(todo);
            });
        }

        private void OnEngineError(EngineErrorMessage message)
        {
            string eventName = "/tutorial/replay/exitRoom";
            // Every engine error is logged as an exitRoom event, with ErrorCode and SubCode
            // written back to back with no separator.
            var additionalProperties = new Dictionary<string, string>
            {
                {"errorCode", string.Format("{0}{1}", message.ErrorCode, message.SubCode)}
            };
            RealTimeLogger.LogEvent(eventName, additionalProperties);

            var todo = ErrorCenter.OnEngineError(message, _episode.Id);
            HandleErrorNeedToDo(todo);
        }

        private void OnKickout(KickoutMessage message)
        {
            KickoutCheckingAgent.SendLogoutMessage();
        }

        private void OnStartTestMicrophone(DeviceCheckerStartTestingMicrophoneMessage message)
        {
            // Pauses only while playing: an unchecked button returns here, while a checked or
            // indeterminate button goes on.
            if (PlayPausedButton.IsChecked == false)
            {
                return;
            }

            if (EngineManager.ReplayEngineTuple == null)
            {
                return;
            }

            PlayPausedButton.IsChecked = false;
            PauseReplay();
        }

        private void DoExraUnloadedWork()
        {
            // Runs off the UI thread: posts the final progress, closes the duration timing started
            // on load, logs the exit, removes the header extension and resumes the preloader
            // paused in OnPageLoaded.
            Task.Factory.StartNew(() =>
            {
                PostReplayProgress();
                var url = StudentFrog.TutorialOnlinePlayback.Duration("duration");
                url.End();
                FrogHelper.AddFrogItem(url.URL(), url.InSecond());
                CommonLogger.Info(string.Format("{0} Exiting Room: {1}", GetType().Name, _episode.Id));
                RealTimeLogger.LogEvent("/tutorial/replay/exitRoom");
                LiveClientFactory.RemoveLarkHeaderExtension();
                KeynotePreloader.GetInstance().Resume();
            });
        }

        private void OnSliderDragStarted(object sender, RoutedEventArgs e)
        {
            // Stops the timer so its updates do not fight the user dragging the thumb.
            StopTimer();
        }

        private void OnSliderDragCompleted(object sender, RoutedEventArgs e)
        {
            var replaySlider = sender as TutorialReplaySlider;
            StopTimer();
            // Seeks to the position under the thumb; the timer restarts when SeekFinished arrives.
            SeekTo(replaySlider.CurrentNpt);
        }

        private void OnSpeedPopupClosed(object sender, EventArgs e)
        {
            // If the popup closed because the speed button itself was pressed, the flag is left
            // true so the button's toggle sets it false instead of reopening the popup.
            if (SpeedButton.IsPressed)
            {
                return;
            }

            // 清理菜单显示状态
            _speedPopupOpen = false;
        }

        private void OnPlaySpeedChanged(object sender, RoutedEventArgs e)
        {
            FrogHelper.AddFrogItem(StudentFrog.TutorialOnlinePlayback.Click("speedPlay"));

            string content = (sender as System.Windows.Controls.Button)?.Content as string;
            if (content == null)
            {
                return;
            }

            // Parses the button text without its last character using the invariant culture, so a
            // text such as 1.25 plus one suffix character gives 1.25 and index 2.
            double speed = double.Parse(content.Substring(0, content.Length - 1), CultureInfo.InvariantCulture);
            int index = _speeds.IndexOf(speed);

            // Speeds that are not in the list, or equal to the current one, change nothing.
            if (index == -1 || Context.PlaySpeedIndex == index)
            {
                return;
            }

            // Must run before PlaySpeedIndex is updated, because it reads the old index to reset
            // that item's color.
            SetSpeedButtonStatus(index);

            // 设置为当前速度
            Context.PlaySpeedIndex = index;
            // Null player: the index is still stored, but no speed is sent.
            Context.Player?.SetPlaySpeed(_speeds[index]);
            SpeedPopup.IsOpen = false;
        }

        private void OnSpeedButtonClick(object sender, RoutedEventArgs e)
        {
            // 反转逻辑，确保不会出现打开再打开的情况
            _speedPopupOpen = !_speedPopupOpen;
            // The popup follows the flag rather than its own state, so the same button closes what
            // it opened.
            SpeedPopup.IsOpen = _speedPopupOpen;
        }
        private void OnPlayPaused(object sender, RoutedEventArgs e)
        {
            // A null IsChecked is treated as play.
            bool isChecked = (sender as ToggleButton).IsChecked ?? true;
            ReplayEngineToggle(isChecked);
        }
        // 文档区域大小变化，同步调整课件容器和笔迹层的大小
        private void CanvasOnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The keynote area is kept at 16:9 of the new width; for example, 1280 wide gives 720
            // high.
            double height = e.NewSize.Width * 9d / 16d;
            Context.PdfContent.InitKeynoteAreaSize(e.NewSize.Width, height);
            // Strokes are redrawn using the canvas's ActualWidth with the height computed from the
            // new width.
            Context.Canvas.RedrawStrokes(Canvas.ActualWidth, height);
        }

        private void SetSpeedButtonStatus(int index)
        {
            var current = SpeedListStackPanel.Children[Context.PlaySpeedIndex] as System.Windows.Controls.Button;
            var selected = SpeedListStackPanel.Children[index] as System.Windows.Controls.Button;

            // 重置当前菜单项目的状态
            current.Foreground = Brushes.White;
            selected.Foreground = _selectedColor;

            // 显示播放倍速按钮上的数字
            SpeedButton.Content = selected.Content;
        }

        private bool OnPlaySpeedButtonKillFocus()
        {
            // Reports whether the popup was open, so the caller knows this control consumed the
            // focus loss.
            var result = _speedPopupOpen;
            if (_speedPopupOpen)
            {
                _speedPopupOpen = false;
                SpeedPopup.IsOpen = _speedPopupOpen;
            }

            return result;
        }

        #region ILoadingService

        public void ShowLoading()
        {
            UIHelper.RunInUIThread(() =>
            {
                TutorLoading.Show(FullPageContainer, TutorLoadingStyle.Foreground, "正在加载中...");
            });
        }

        public void HideLoading()
        {
            UIHelper.RunInUIThread(() =>
            {
                TutorLoading.Hide(FullPageContainer);
            });
        }
        #endregion

        #region IToastService

        public void ShowToast(string message, bool autoHide = true)
        {
            UIHelper.RunInUIThread(() =>
            {
                TutorToastMessage.Show(ToastContainer, message, autoHide);
            });
        }

        public void HideToast()
        {
            UIHelper.RunInUIThread(() =>
            {
                TutorToastMessage.Hide(ToastContainer);
            });
        }

        #endregion

        #region IMessageBoxService
        public MessageBoxResult ShowMessageBox(string content, string title = "", string leftBtnContent = "",
            string rightBtnContent = "", Action leftBtnAction = null, Action rightBtnAction = null,
            TutorMessageBoxType type = TutorMessageBoxType.Ok,
            TutorMessageBoxPriority priority = TutorMessageBoxPriority.Normal)
        {
            // Runs synchronously on the UI dispatcher, blocking the calling thread until the
            // message box returns its result.
            return (MessageBoxResult)DispatcherHelper.UIDispatcher.Invoke(new Func<MessageBoxResult>(() =>
            {
                return TutorMessageBox.Show(this.GetContainerWindow(), content, title, leftBtnContent, rightBtnContent, leftBtnAction, rightBtnAction, type, priority);
            }));
        }
        #endregion

        public bool HitTest(Point pt)
        {
            // The page never claims a hit.
            return false;
        }

        public void OnStarvingStateChanged(bool starving)
        {
            // The loading overlay covers the page while the player is starved for data.
            if (starving)
            {
                ShowLoading();
            }
            else
            {
                HideLoading();
            }
        }

        private void UpdateReplayProgress()
        {
            long now = TimeManager.UtcNowMillisecond;
            // Throttles progress posts from the 200 ms timer to one after every 60000 ms that
            // passes.
            if (now - _lastUpdateProgressTimeStamp > 60000)
            {
                _lastUpdateProgressTimeStamp = now;
                PostReplayProgress();
            }
        }

        private void SeekToStartPoint()
        {
            // Shows loading and seeks to 0, then plays and restarts the timer without waiting for
            // the seek.
            SeekTo(0);
            Context.Player?.Play();
            StartTimer();
        }

        #region Timer

        private void UpdateElapsedTime(object sender, EventArgs e)
        {
            UIHelper.RunInUIThread(() =>
            {
                Context.UpdateElapsedTime();
                UpdateReplayProgress();
                // A DurationTime of 0 never stops playback here; once elapsed reaches a positive
                // duration, the button is unchecked, the player paused and the timer stopped.
                if (Context.ElapsedTime >= Context.DurationTime && Context.DurationTime > 0)
                {
                    PlayPausedButton.IsChecked = false;
                    Context.Player?.Pause();
                    StopTimer();
                }
            });
        }

        public void StartTimer()
        {
            _timer.Start();
        }

        public void StopTimer()
        {
            _timer.Stop();
        }

        #endregion

        #region PlayerControl

        public void ReplayKeyUp(object sender, KeyEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            if (!_playerInitFinished)
            {
                return;
            }

            // Left/Right only seek on key release; ReplayKeyDown has already moved ElapsedTime,
            // possibly several times through key repeat.
            switch (e.Key)
            {
                // 空格控制播放暂停
                case Key.Space:
                    if (PlayPausedButton.IsChecked != null)
                    {
                        // The toggle is applied with the inverted state first, then the button is
                        // flipped to match, because setting IsChecked in code does not raise the
                        // click handler.
                        var isChecked = !PlayPausedButton.IsChecked.Value;
                        ReplayEngineToggle(isChecked);
                        PlayPausedButton.IsChecked = !PlayPausedButton.IsChecked.Value;
                    }
                    break;
                case Key.Left:
                case Key.Right:
                    SeekTo(Context.ElapsedTime);
                    break;
            }
        }

        public void ReplayKeyDown(object sender, KeyEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            if (!_playerInitFinished)
            {
                return;
            }

            switch (e.Key)
            {
                // 左右键快退快进
                case Key.Left:
                    StopTimer();
                    // Each key-down, including auto-repeat, moves the position by 30 s, e.g. three
                    // repeats move it 90 s; the timer is stopped so it does not overwrite the
                    // change.
                    Context.ElapsedTime -= 30 * 1000;
                    break;

                case Key.Right:
                    StopTimer();
                    Context.ElapsedTime += 30 * 1000;
                    break;
            }
        }

        private void RepeatButtonPreviewMouseLeftButtonDown(object sender, SliderMouseLeftButtonDownEventArgs e)
        {
            StopTimer();
            // A click on the slider track sets the position at once, then seeks there.
            Context.ElapsedTime = e.Time;
            SeekTo(e.Time);
        }

        private void ReplayEngineToggle(bool play)
        {
            if (play)
            {
                // 播放完后继续播放会自动回到开始
                if (Context.ElapsedTime >= Context.DurationTime)
                {
                    SeekToStartPoint();
                    return;
                }
                StartTimer();
                Context.Player?.Play();
            }
            else
            {
                PauseReplay();
            }
        }

        private void PauseReplay()
        {
            StopTimer();
            Context.Player?.Pause();
        }

        private void SeekTo(long time)
        {
            // The overlay shows until the seek completes; the SeekFinished handler then restarts
            // the timer.
            ShowLoading();
            Context.Player?.Seek(time);
        }

        #endregion

        #region ILogicPage
        public void Cleanup()
        {
            // Runs once, though it is reached both from page unload and from NavigateBack.
            if (_isCleanedUp)
            {
                return;
            }
            _isCleanedUp = true;

            DoExraUnloadedWork();
            Kernel32Api.EnableConstantDisplayAndPower(false);

            // Unregisters every message handler of this page before the view model is cleaned up,
            // so late messages no longer reach it.
            Messenger.Default.Unregister(this);
            LiveViewModelLocator.Reset();

            StopTimer();
            Context.Cleanup();
        }
        #endregion

        public void PostReplayProgress()
        {
            CommonLogger.Info(string.Format("Replay Current ElapsedTime: {0}",
                                    TimeSpan.FromMilliseconds(Context.ElapsedTime)));
            CommonLogger.Info(string.Format("UpdateReplayProgress: {0}", Context.CurrentProgress));
            (new UpdateReplayProgressApi(_episode.Id, Context.CurrentProgress)).StartPost(responseContentType: HttpResponseContentType.String);
        }

        private void NavigateBack()
        {
            CommonLogger.Info("logic page cleanup on navigate back");
            // Cleanup runs before going back, and the navigation itself is marshalled to the UI
            // thread.
            Cleanup();
            UIHelper.RunInUIThread(() =>
            {
                NavigationService?.GoBack();
            });
        }

        public void Dispose()
        {
            // Releases the timer; Cleanup only stops it.
            _timer.Dispose();
            _timer = null;
        }

        /// <summary>
        /// 拉取StreamId过程中出错,十分罕见的错误
        /// </summary>
        public void OnFetchReplayDataError()
        {
            // A failure while fetching replay data is turned into a ReplayFailed engine error with
            // subcode 0, then logged and resolved like any other engine error.
            var message = new EngineErrorMessage(CombineErrorCode.ReplayFailed, 0);
            OnEngineError(message);
        }
    }
}
