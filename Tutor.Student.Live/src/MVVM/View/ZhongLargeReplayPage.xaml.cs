/*
 * Hosts the replay of a recorded group class: the constructor creates the view model and seeds the
 * start position, and loading the page subscribes to messenger traffic and starts playback. Replay
 * player messages drive seeking, and when a seek completes the simulated room's snapshot is fed
 * through the same room-info path that live reset snapshots take. The abstract overrides hand the
 * base class the concrete elements named in the markup, so shared replay behaviour (toasts,
 * loading, marks, slider, speed, volume) works on this layout. Cleanup persists progress, night
 * mode and speed, detaches the ballot handler and then cleans up the view model.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Tutor.Foundation;
using Tutor.Foundation.Json;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.Student.MVVM.Control;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.MVVM.Model;
using Tutor.Student.MVVM.SubViewModel;
using Tutor.Student.MVVM.ViewModel;
using Tutor.Logic.ViewModel;
using Tutor.UI.Control;

namespace Tutor.Student.MVVM.View
{
    /// <summary>
    /// 中班回放页
    /// </summary>
    public sealed partial class ZhongLargeReplayPage : ReplayPageBase, ILessonReplayPage
    {
        /// <summary>
        /// Created and assigned as DataContext before InitializeComponent, so the elements built
        /// from the markup inherit it as soon as they exist.
        /// </summary>
        public ZhongLargeReplayPageViewModel Context { get; set; }

        /// <summary>
        /// Each override returns an element declared in the markup; the base class reaches this
        /// page's controls only through these properties.
        /// </summary>
        protected override Page ReplayPageRoot => RoomPageRoot;
        protected override Grid ToastContainer => ToastContainerGrid;
        protected override Grid LoadingContainer => FullPageContainer;
        protected override MarkInfoControl MarkInfoControl => MarkInfoTip;
        protected override ReplaySlider ReplaySlider =>
            LessonReplayProgressControl.ReplaySlider;
        protected override ReplaySpeedControl ReplaySpeed => LessonReplaySpeed;
        protected override VolumeControl Volume => VolumeControl;

        public ZhongLargeReplayPage(EpisodeDetailVo episode, TeamVo team, List<TeamVo> teams,
            double progress = 0, long initialNpt = 0) :
            base(episode)
        {
            DataContext = Context = LiveViewModelLocator.CreateZhongLargeReplayPageViewModel(episode, team, teams, this);
            InitializeComponent();
            // Subscribed here and removed again in CleanupRaw; the handler only forwards the flag
            // to the ballot control.
            Context.Ballot.ShowOrHideBallotAnimation += ShowOrHideBallotAnimation;
            Context.InitialNpt = initialNpt;
            // A progress of exactly 1, meaning the replay was previously watched to the end,
            // restarts from 0; for example 1.0 gives 0 while 0.6 stays 0.6. The comparison uses an
            // epsilon tolerance rather than equality.
            Context.InitialProgress = (Math.Abs(progress - 1) < double.Epsilon) ? 0 : progress;
            // The mark feature gets the slide container so it can work with the rendered slide.
            Context.ReplayMark.PdfContainer = PdfContentContainer;
        }

        private void OnPageLoaded(object sender, RoutedEventArgs e)
        {
            OnPageLoadedBase();
            var chatDuration = FrogEnv.Duration("chatDuration");
            chatDuration.Start();
            // The callback hides the loading overlay and shows the bottom bar, which the markup
            // starts collapsed, so playback controls stay hidden until initialization reports
            // back.
            LiveInitIndicator.Init(this, LoadingState, () =>
            {
                LoadingPage.Visibility = Visibility.Collapsed;
                BottomBarArea.Visibility = Visibility.Visible;
            }, LiveInitPhaseType.LiveReplay);
            //讲解区绘制
            Messenger.Default.Register<ProtoMessage>(this, OnProtoMessage);
            //网络状态监听
            Messenger.Default.Register<EngineErrorMessage>(this, OnEngineError);
            //窗口大小改变
            Messenger.Default.Register<PlayWindowStateChangedMessage>(this, OnWindowStateChanged);
            // Player messages are registered before StartReplay, so the Initialized message is not
            // missed.
            Messenger.Default.Register<ReplayPlayerMessage>(this, OnReplayPlayerMessage);
            ReplaySpeed.CurSpeedIndex = 1;
            Context.StartReplay();
            Context.Speaking.ShowSpeakingCardAction = ShowSpeakingCard;
            SpeakingCard.HideWhenNotShowed(Context.Speaking);
        }

        private void OnPageUnLoaded(object sender, RoutedEventArgs e)
        {
            OnPageUnloadedBase();
            // The player is destroyed on every unload, separately from the CleanupRaw work.
            Context.ReplayProgress.DestroyPlayer();
        }

        private void OnReplayPlayerMessage(ReplayPlayerMessage message)
        {
            switch (message.MessageType)
            {
                case ReplayPlayerMessageType.InitializeFinished:
                    OnReplayPlayerInitialized();
                    break;
                case ReplayPlayerMessageType.SeekStarted:
                    OnSeekStarted();
                    break;
                case ReplayPlayerMessageType.SeekFinished:
                    // SeekFinished assumes the simulated room is a LargeReplaySimulateRoom; any
                    // other type makes the cast throw.
                    OnSeekFinished((LargeReplaySimulateRoom)message.SimulateRoom);
                    break;
            }
        }

        private void OnWindowStateChanged(PlayWindowStateChangedMessage state)
        {
            // Only Maximized counts; both Normal and Minimized set the flag to false.
            Context.IsMaximized = state.State == WindowState.Maximized;
        }

        protected override void Reconnect()
        {
            base.Reconnect();
            Context.Reconnect();
        }

        private void OnProtoMessage(ProtoMessage message)
        {
            var proto = message.ProtoTuple.Proto;
            // Only room info and room snapshot commands are handled, and each proto is cast to the
            // type its command implies; all other commands are ignored.
            switch (message.CommandType)
            {
                case Foundation.Proto.CommandType.LargeRoomInfo:
                    OnRoomInfo((Foundation.Proto.LargeProto.RoomInfoProto) proto);
                    break;
                case Foundation.Proto.CommandType.LargeRoomSnapshot:
                    OnRoomSnapshot((Foundation.Proto.LargeProto.RoomSnapshotProto) proto);
                    break;
            }
        }

        private void OnPageState(Foundation.Proto.LargeProto.PageStateProto proto)
        {
            
        }

        private void OnRoomInfo(Foundation.Proto.LargeProto.RoomInfoProto roomInfo)
        {
            OnPageState(roomInfo.PageState);
        }

        private void OnRoomSnapshot(Foundation.Proto.LargeProto.RoomSnapshotProto proto)
        {
            // Only snapshots flagged Reset replace the room state; snapshots without the flag pass
            // through unchanged.
            if (proto.Reset)
            {
                UpdateRoomSnapshot(proto);
            }
        }

        private void UpdateRoomSnapshot(Foundation.Proto.LargeProto.RoomSnapshotProto roomSnapshot)
        {
             OnRoomInfo(roomSnapshot.RoomInfo);
        }

        private void OnSeekFinished(LargeReplaySimulateRoom largeReplaySimulateRoom)
        {
            // A finished seek applies the rebuilt snapshot with no Reset check, because it always
            // describes the whole room at the new position.
            UpdateRoomSnapshot(largeReplaySimulateRoom.ResultRoomSnapShot());
            StartTimer();
        }

        private void QuizControl_PageButtonClickExtraAction(object sender, PageButtonClickEventArgs args)
        {
        }

        private void ToggleStudentVideoCardButton_OnClick(object sender, RoutedEventArgs e)
        {
            var newVsibility = ToggleStudentVideoCardButton.IsChecked.Value;
            Context.Mic.ToggleMicArea(newVsibility);
        }

        private void PdfOnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            Context.PdfContent.InitKeynoteAreaSize(e.NewSize.Width, e.NewSize.Height);
        }

        private void CanvasOnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The handler redraws only when either dimension changes by at least one unit. For
            // example, a width change from 800 to 800.4 is ignored, while 800 to 801 redraws. Both
            // canvases share this handler, but the redraw always uses the size of Canvas.
            if (Math.Abs(e.NewSize.Width - e.PreviousSize.Width) >= 1 || Math.Abs(e.NewSize.Height - e.PreviousSize.Height) >= 1)
            {
                Context.Canvas.RedrawCurrentPage(Canvas.ActualWidth, Canvas.ActualHeight);
            }
        }
        private void ShowSpeakingCard()
        {
            // The action is marshalled to the UI thread before it touches the card, so the view
            // model can invoke it from any thread.
            UIHelper.RunInUIThread((() => { SpeakingCard.ShowSpeakingCardAnimation(); }));
        }
        protected override void CleanupRaw()
        {
            base.CleanupRaw();
            // Progress, night mode and speed are read and saved before Context.Cleanup runs, while
            // the view model and controls still hold their current values.
            DoExtraUnloadedWork(Context.ReplayProgress.CurrentProgress,
                Context.LessonStatus.NightMode,
                ReplaySpeed.CurrentSpeed);
            Context.Ballot.ShowOrHideBallotAnimation -= ShowOrHideBallotAnimation;
            Context.Cleanup();
        }

        private void ShowOrHideBallotAnimation(object sender, ToggleBallotCardAnimationEventArgs e)
        {
            BallotControl.ShowOrHideBallotAnimation(e.Show);
        }
    }
}
