/*
 * Base page of the lesson replay rooms (small and large classes). Besides the room page's work it
 * drives the replay transport: a 200 ms timer moves the progress and the slider and posts the
 * watched progress once a minute, dragging the slider or the arrow keys seek, space or the
 * play/pause button plays or pauses, hovering a mark on the slider shows the mark's info tip, and
 * a starving player shows the loading notice. Subclasses hand over the elements of their layout.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Tutor.Foundation.Json;
using Tutor.Foundation.Util;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.API;
using Tutor.Logic.API.Base;
using Tutor.Logic.Frog;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.Logic.RealTimeLog;
using Tutor.Logic.View;
using Tutor.Logic.ViewModel;
using Tutor.Student.MVVM.Control;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.MVVM.SubViewModel;
using Tutor.Student.Replay;
using Timer = System.Timers.Timer;

namespace Tutor.Student.MVVM.View
{
    /// <summary>
    /// The timer is started only after the player reports it is initialized, and it is stopped
    /// around every seek. Subclasses route their player messages to OnReplayPlayerInitialized,
    /// OnSeekStarted and OnEngineError, and they restart the timer once a seek has finished.
    /// </summary>
    public class ReplayPageBase : RoomPageBase, IReplayLogicPage, IReplayPlayerStarvingStateChangedAware
    {
        /// <summary>
        /// In milliseconds. The check runs on each 200 ms tick, so the progress is posted on the
        /// first tick after more than a minute has passed.
        /// </summary>
        private const long ProgressPostInterval = 60000;
        /// <summary>
        /// One arrow key press moves the replay 30 s.
        /// </summary>
        private const long KeySeekStep = 30 * 1000;

        /// <summary>
        /// A System.Timers.Timer raises Elapsed on a thread-pool thread, which is why the handler
        /// in the constructor marshals each tick to the UI thread.
        /// </summary>
        private readonly Timer _timer = new Timer(200);
        /// <summary>
        /// Set when the page is built, so the first periodic post comes about a minute after
        /// construction, not a minute after playback starts.
        /// </summary>
        private long _lastUpdateProgressTimeStamp = TimeManager.UtcNowMillisecond;
        /// <summary>
        /// The arrow and space keys are ignored until this is set, so there is no seeking before
        /// the player exists.
        /// </summary>
        private bool _playerInitFinished;

        // The XAML root must be creatable, so these are virtual rather than abstract; every replay
        // page overrides them (XiaoLargeFore has no mark tip).
        protected virtual Page ReplayPageRoot { get; set; }

        protected virtual ReplaySlider ReplaySlider { get; set; }

        protected virtual ReplaySpeedControl ReplaySpeed { get; set; }

        protected virtual MarkInfoControl MarkInfoControl { get; set; }

        private IReplayPageViewModel ReplayContext => DataContext as IReplayPageViewModel;

        /// <summary>
        /// This is null when the DataContext is not a replay view model, so every user checks it
        /// before touching the player.
        /// </summary>
        private ReplayProgressSubViewModel Progress => ReplayContext?.ReplayProgress;

        /// <summary>
        /// Used only so the XAML root can be created. It sets no error center, no timer handler and
        /// no Loaded hook.
        /// </summary>
        public ReplayPageBase()
        {
        }

        public ReplayPageBase(EpisodeDetailVo episode) : base(episode)
        {
            // When the error center asks for the loading notices to be cleared, the whole loading
            // stack is emptied on the UI thread, including the room and audio notices.
            ErrorCenter = new StudentErrorCenter(this, this)
            {
                LoadingClearHandler = () => UIHelper.RunInUIThread(() => LoadingStack?.Clear())
            };
            _timer.Elapsed += (sender, e) => UIHelper.RunInUIThread(UpdateElapsedTime);
            Loaded += OnReplayPageLoaded;
        }

        /// <summary>
        /// Runs on Loaded. ReplaySpeed and ReplaySlider must already be supplied by the subclass,
        /// while MarkInfoControl may be null.
        /// </summary>
        private void OnReplayPageLoaded(object sender, RoutedEventArgs e)
        {
            // The transport controls work on the replay progress, the mark tip on the marks.
            ReplaySpeed.DataContext = Progress;
            if (MarkInfoControl != null)
            {
                MarkInfoControl.DataContext = ReplayContext?.ReplayMark;
            }
            // The thumb's drag events are routed and bubble up from inside the slider, so they are
            // handled on the slider itself with AddHandler.
            ReplaySlider.AddHandler(Thumb.DragStartedEvent, new DragStartedEventHandler(OnSliderDragStarted));
            ReplaySlider.AddHandler(Thumb.DragCompletedEvent, new DragCompletedEventHandler(OnSliderDragCompleted));
            ReplaySlider.MouseEnterMark += OnMouseEnterMark;
            ReplaySlider.MouseLeaveMark += OnMouseLeaveMark;
            // The play/pause button stands next to the slider in the progress control.
            var progressControl = (ReplayProgressControl)((FrameworkElement)ReplaySlider.Parent).Parent;
            progressControl.PlayPausedButton.Click += (s, a) => TogglePlay();
        }

        /// <summary>
        /// Marks the engine as connected and turns the keys on. It sets the slider's length to the
        /// duration, or 0 when there is no progress view model, and starts ticking before playback
        /// begins.
        /// </summary>
        protected void OnReplayPlayerInitialized()
        {
            ErrorCenter.EngineConnected = true;
            _playerInitFinished = true;
            ReplaySlider.TotalNpt = Progress?.DurationTime ?? 0;
            StartTimer();
            // 引擎初始化成功后才播放
            EngineManager.ReplayEngineTuple?.Play();
        }

        /// <summary>
        /// The timer stays stopped while the player seeks, so ticks do not pull the slider back to
        /// the old position.
        /// </summary>
        protected void OnSeekStarted()
        {
            StopTimer();
        }

        protected void OnEngineError(EngineErrorMessage message)
        {
            // The error code is written as the code followed by the sub code: a code of 12 with a
            // sub code of 3 is logged as "123".
            RealTimeLogger.LogEvent(FrogEnv.Event("exitRoom"),
                new Dictionary<string, string> {{"errorCode", $"{message.ErrorCode}{message.SubCode}"}});
            HandleErrorNeedToDo(ErrorCenter.OnEngineError(message, Episode.Id));
        }

        /// <summary>
        /// After a reconnect the timer stays stopped until StartTimer runs again, for example from
        /// OnReplayPlayerInitialized or after a finished seek.
        /// </summary>
        protected override void Reconnect()
        {
            base.Reconnect();
            StopTimer();
        }

        #region Timer

        /// <summary>
        /// Each tick advances the elapsed time, mirrors it onto the slider, posts the progress once
        /// a minute and stops at the end.
        /// </summary>
        private void UpdateElapsedTime()
        {
            var progress = Progress;
            if (progress == null)
            {
                return;
            }

            progress.UpdateElapsedTime();
            ReplaySlider.Value = progress.ElapsedTime;

            long now = TimeManager.UtcNowMillisecond;
            if (now - _lastUpdateProgressTimeStamp > ProgressPostInterval)
            {
                _lastUpdateProgressTimeStamp = now;
                PostReplayProgress(progress.CurrentProgress);
            }

            // A duration of 0 means the duration is unknown, and the check skips it so playback is
            // not stopped at once. With a duration of 600000, reaching 600000 pauses the player
            // and stops the timer.
            if (progress.DurationTime > 0 && progress.ElapsedTime >= progress.DurationTime)
            {
                progress.Player?.Pause();
                StopTimer();
            }
        }

        protected void StartTimer()
        {
            _timer.Start();
        }

        private void StopTimer()
        {
            _timer.Stop();
        }

        #endregion

        #region Player control

        private void OnSliderDragStarted(object sender, DragStartedEventArgs e)
        {
            StopTimer();
        }

        private void OnSliderDragCompleted(object sender, DragCompletedEventArgs e)
        {
            // The timer was already stopped when the drag started. The seek restarts both playback
            // and the timer.
            SeekTo((long)ReplaySlider.Value);
        }

        /// <summary>
        /// Seeking always resumes playback, even from a pause. The timer is stopped and restarted
        /// around the seek, so no tick runs between the new elapsed time and the player's seek.
        /// </summary>
        private void SeekTo(long npt)
        {
            var progress = Progress;
            if (progress?.Player == null)
            {
                return;
            }

            StopTimer();
            progress.ElapsedTime = npt;
            progress.Player.Seek(progress.ElapsedTime);
            progress.Player.Play();
            StartTimer();
        }

        /// <summary>
        /// There are three cases: playing pauses; paused at the end replays from 0; otherwise
        /// playback resumes.
        /// </summary>
        private void TogglePlay()
        {
            var player = Progress?.Player;
            if (player == null)
            {
                return;
            }

            if (player.IsPlaying)
            {
                StopTimer();
                player.Pause();
            }
            else if (Progress.DurationTime > 0 && Progress.ElapsedTime >= Progress.DurationTime)
            {
                // 播放完后继续播放会自动回到开始
                SeekTo(0);
            }
            else
            {
                player.Play();
                StartTimer();
            }
        }

        /// <summary>
        /// The real seek happens only on key up, once for the whole press. Space acts on key up
        /// only, so holding it down toggles just once.
        /// </summary>
        public void ReplayKeyUp(object sender, KeyEventArgs e)
        {
            if (e == null || !_playerInitFinished || Progress == null)
            {
                return;
            }

            switch (e.Key)
            {
                // 空格控制播放暂停
                case Key.Space:
                    TogglePlay();
                    break;
                case Key.Left:
                case Key.Right:
                    SeekTo(Progress.ElapsedTime);
                    break;
            }
        }

        /// <summary>
        /// Each key down, including auto-repeats, moves only the elapsed time and the slider, by 30
        /// s. Holding Right for three repeats from 60000 reaches 150000, and the release then seeks
        /// there.
        /// </summary>
        public void ReplayKeyDown(object sender, KeyEventArgs e)
        {
            if (e == null || !_playerInitFinished || Progress == null)
            {
                return;
            }

            switch (e.Key)
            {
                // 左右键快退快进
                case Key.Left:
                    StopTimer();
                    Progress.ElapsedTime -= KeySeekStep;
                    ReplaySlider.Value = Progress.ElapsedTime;
                    break;
                case Key.Right:
                    StopTimer();
                    Progress.ElapsedTime += KeySeekStep;
                    ReplaySlider.Value = Progress.ElapsedTime;
                    break;
            }
        }

        #endregion

        #region Marks

        /// <summary>
        /// Only one tip is shown at a time: the previous one is hidden first, and the hovered mark
        /// is remembered on the tip control.
        /// </summary>
        private void OnMouseEnterMark(object sender, MarkMouseEventArgs e)
        {
            var mark = e.OriginSource as SliderMarkShape;
            var markInfo = mark?.DataContext as ReplayMarkInfoVo;
            var marks = MarkInfoControl?.Context;
            if (markInfo == null || marks == null)
            {
                return;
            }

            MarkInfoControl.HideMarkInfoTip();
            MarkInfoControl.PreSliderMark = mark;
            marks.MarkInfo = markInfo;
            marks.ShowMarkInfo = true;

            // The tip stands above the mark, its triangle pointing at it.
            var point = ReplaySlider.TranslatePoint(e.Point, ReplayPageRoot);
            MarkInfoControl.HorizontalAlignment = HorizontalAlignment.Left;
            MarkInfoControl.VerticalAlignment = VerticalAlignment.Top;
            // Subtracting the triangle's x position lines the triangle up with the mouse, and
            // subtracting the height puts the tip's bottom at the mouse. Both are clamped at 0. At
            // (300, 500), with the triangle at 40 and a height of 120, the margin is (260, 380).
            MarkInfoControl.Margin = new Thickness(Math.Max(0, point.X - MarkInfoControl.TriangleXPositon),
                Math.Max(0, point.Y - MarkInfoControl.Height), 0, 0);
        }

        private void OnMouseLeaveMark(object sender, MarkMouseEventArgs e)
        {
            // The tip stays open when the mouse moved from the mark onto the tip itself.
            if (MarkInfoControl == null || MarkInfoControl.IsMouseOver)
            {
                return;
            }
            MarkInfoControl.HideMarkInfoTip();
        }

        #endregion

        #region ILogicPage

        public bool OnPageKillFocus()
        {
            // Returns true when either control handled the loss of focus. Because of
            // short-circuiting, the speed control is not asked when the volume control already
            // returned true.
            return Volume.OnVolumeControlKillFocus() || ReplaySpeed.OnPlaySpeedButtonKillFocus();
        }

        public bool HitTest(Point pt)
        {
            // Always false: this page claims no point.
            return false;
        }

        #endregion

        #region IReplayPlayerStarvingStateChangedAware

        /// <summary>
        /// A starving player uses the page loading notice, which has the lowest priority, so any
        /// other notice on screen stays in front of it.
        /// </summary>
        public void OnStarvingStateChanged(bool starving)
        {
            if (starving)
            {
                ShowLoading();
            }
            else
            {
                HideLoading();
            }
        }

        /// <summary>
        /// 拉取StreamId过程中出错,十分罕见的错误
        /// </summary>
        public void OnFetchReplayDataError()
        {
            // Goes through the same engine error path as a failure of the player itself, with
            // ReplayFailed and sub code 0.
            OnEngineError(new EngineErrorMessage(CombineErrorCode.ReplayFailed, 0));
        }

        #endregion

        private void PostReplayProgress(double progress)
        {
            CommonLogger.Info(string.Format("UpdateReplayProgress: {0}", progress));
            // The response is read as a string.
            new UpdateReplayProgressApi(Episode.Id, progress).StartPost(responseContentType: HttpResponseContentType.String);
        }

        /// <summary>
        /// Runs in the background once the page is left: posts the watched progress and records
        /// the exit with the day or night mode and the speed it was watched at.
        /// </summary>
        protected void DoExtraUnloadedWork(double progress, bool nightMode, double speed)
        {
            // The progress and speed arrive as values, read by the caller before the task starts.
            // The "duration" measure that is ended here was started in OnPageLoadedBase.
            StopTimer();
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                PostReplayProgress(progress);
                FrogHelper.AddFrogItem(nightMode ? FrogEnv.Event("exitNightMode") : FrogEnv.Event("exitDayMode"), Episode.Id);
                FrogHelper.AddFrogItem(FrogEnv.Click("exit"),
                    new Dictionary<string, string> {{"speed", speed.ToString(System.Globalization.CultureInfo.InvariantCulture)}});
                var duration = FrogEnv.Duration("duration");
                duration.End();
                FrogHelper.AddFrogItem(duration.URL(), duration.InSecond());
                RealTimeLogger.LogEvent(FrogEnv.Event("exitRoom"));
            });
        }

        protected override void CleanupRaw()
        {
            // The timer is stopped before the base cleanup resets the view model locators, so no
            // later tick runs against a torn-down context.
            StopTimer();
            base.CleanupRaw();
        }
    }
}
