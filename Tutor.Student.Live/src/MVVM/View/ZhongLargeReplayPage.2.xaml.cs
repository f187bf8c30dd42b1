/*
 * Code-behind for a replay page of a large class. It builds the page's view model from the locator
 * and hands that model's parts to an AppBoxMixin, with the page itself acting as the loading,
 * toast and message-box service. On load it registers Messenger handlers and starts the replay.
 * Room info, app box state, page state, reset snapshots and finished seeks all end up in
 * AppBoxMixin.OnAppBoxState, so the app box follows the replay position. Unloading destroys the
 * player, and CleanupRaw saves progress, night mode and speed, detaches the ballot handler and
 * cleans up the view model.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using Tutor.Foundation;
using Tutor.Foundation.Json;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;
using Tutor.Student.MVVM.View.Base;
using Tutor.Student.MVVM.ViewModel;
using Tutor.Student.Replay;
using Tutor.UI.Control;
using Tutor.UI.Extension;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.CommonProto;
using Tutor.Foundation.Proto.LargeProto;
using Tutor.Student.MVVM.Control;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.MVVM.Mixin;
using Tutor.Student.MVVM.Model;
using Tutor.Student.MVVM.SubViewModel;

namespace Tutor.Student.MVVM.View
{
    public sealed partial class ZhongLargeReplayPage : ReplayPageBase
    {
        public ZhongLargeReplayPageViewModel Context
        {
            get;
            set;
        }

        public ZhongLargeReplayPage(EpisodeDetailVo episode, TeamVo team, List<TeamVo> teams, double progress = 0, long initialNpt = 0)
            : base(episode)
        {
            // The view model is assigned to DataContext before InitializeComponent, so the XAML
            // bindings see it from the start.
            DataContext = Context = LiveViewModelLocator.CreateZhongLargeReplayPageViewModel(episode, team, teams, this);
            InitializeComponent();
            // This subscription is removed again in CleanupRaw.
            Context.Ballot.ShowOrHideBallotAnimation += ShowOrHideBallotAnimation;
            Context.InitialNpt = initialNpt;
            // A progress of exactly 1 (a finished replay) becomes 0, so the replay restarts from
            // the beginning. For example, 1.0 gives 0, while 0.4 stays 0.4.
            Context.InitialProgress = Math.Abs(progress - 1) < double.Epsilon ? 0 : progress;
            Context.ReplayMark.PdfContainer = this.PdfContentContainer;

            // The mixin shares the view model's PDF content, canvas, lesson status and data model.
            // IsReplay marks it as running inside a replay.
            AppBoxMixin = new AppBoxMixin(Context.PdfContent.WebAppAgent)
            {
                PdfContent = Context.PdfContent,
                Canvas = Context.Canvas,
                LessonStatus = Context.LessonStatus,
                AppBoxContainer = AppBoxContainer,
                LargeDataModel = Context.DataModel,
                LoadingService = this,
                ToastService = this,
                MessageBoxService = this,
                IsReplay = true
            };
        }

        protected override Page ReplayPageRoot => RoomPageRoot;
        protected override Grid ToastContainer => ToastContainerGrid;
        protected override Grid LoadingContainer => FullPageContainer;
        protected override MarkInfoControl MarkInfoControl => MarkInfoTip;
        protected override ReplaySlider ReplaySlider => LessonReplayProgressControl.ReplaySlider;
        protected override ReplaySpeedControl ReplaySpeed => LessonReplaySpeed;
        protected override VolumeControl Volume => VolumeControl;

        private void OnPageLoaded(object sender, RoutedEventArgs e)
        {
            OnPageLoadedBase();
            FrogEnv.Duration("chatDuration").Start();

            // When initialization completes, the callback hides the loading page and shows the
            // bottom bar.
            LiveInitIndicator.Init(this, LoadingState, () =>
            {
                LoadingPage.Visibility = Visibility.Collapsed;
                BottomBarArea.Visibility = Visibility.Visible;
            }, LiveInitPhaseType.Normal);

            // The handlers are registered before StartReplay, so messages sent once the replay
            // runs can reach this page.
            Messenger.Default.Register<ProtoMessage>(this, OnProtoMessage);
            Messenger.Default.Register<EngineErrorMessage>(this, OnEngineError);
            Messenger.Default.Register<PlayWindowStateChangedMessage>(this, OnWindowStateChanged);
            Messenger.Default.Register<ReplayPlayerMessage>(this, OnReplayPlayerMessage);
            // The speed is reset to index 1 here, and Reconnect resets it the same way.
            ReplaySpeed.CurSpeedIndex = 1;

            Context.StartReplay();
            Context.Speaking.ShowSpeakingCardAction = ShowSpeakingCard;
        }

        private void OnPageUnLoaded(object sender, RoutedEventArgs e)
        {
            OnPageUnloadedBase();
            Context.ReplayProgress.DestroyPlayer();
        }

        private void OnReplayPlayerMessage(ReplayPlayerMessage message)
        {
            switch (message.MessageType)
            {
                case ReplayPlayerMessageType.OnInitialized:
                    OnReplayPlayerInitialized();
                    break;
                case ReplayPlayerMessageType.OnSeekStarted:
                    OnSeekStarted();
                    break;
                case ReplayPlayerMessageType.OnSeekFinished:
                    // SimulateRoom is cast to LargeReplaySimulateRoom, and its resulting snapshot
                    // is applied after the seek.
                    OnSeekFinished(message.SimulateRoom as LargeReplaySimulateRoom);
                    break;
                default:return;
            }
        }

        private void OnWindowStateChanged(PlayWindowStateChangedMessage state)
        {
            Context.IsMaximized = state.State == WindowState.Maximized;
        }

        protected override void Reconnect()
        {
            base.Reconnect();
            ReplaySpeed.CurSpeedIndex = 1;
            Context.Reconnect();
        }

        private void OnProtoMessage(ProtoMessage message)
        {
            var proto = message.ProtoTuple.Proto;
            switch (message.CommandType)
            {
                case CommandType.ROOM_INFO_LARGE:
                    OnRoomInfo(proto as RoomInfoProto);
                    break;
                 case CommandType.APP_BOX_STATE:
                    OnAppBoxState(proto as AppBoxStateProto);
                    break;
                // A page state message passes its app box state straight on, without going through
                // OnPageState.
                case CommandType.PAGE_STATE_LARGE:
                    var pageStateProto = proto as PageStateProto;
                    OnAppBoxState(pageStateProto.AppBoxState);
                    break;
                case CommandType.ROOM_SNAPSHOT_LARGE:
                    OnRoomSnapshot(proto as RoomSnapshotProto);
                    break;
            }
        }

        private void OnPageState(PageStateProto proto)
        {
            // Room info without a page state leaves the app box unchanged.
            if (proto is null)
                return;
            OnAppBoxState(proto.AppBoxState);
        }

        private void OnAppBoxState(AppBoxStateProto proto)
        {
            AppBoxMixin.OnAppBoxState(proto, false);
        }

        private void OnRoomInfo(RoomInfoProto roomInfo)
        {
            OnPageState(roomInfo.PageState);
        }

        private void OnRoomSnapshot(RoomSnapshotProto proto)
        {
            // Only reset snapshots are applied. Non-reset snapshots are ignored here.
            if(proto.Reset)
            {
                UpdateRoomSnapshot(proto);
            }
        }

        private void UpdateRoomSnapshot(RoomSnapshotProto roomSnapshot)
        {
            OnRoomInfo(roomSnapshot.RoomInfo);
        }

        private void OnSeekFinished(LargeReplaySimulateRoom largeReplaySimulateRoom)
        {
            // After a seek, the snapshot rebuilt by the simulated room takes the same path as a
            // reset snapshot, so the app box state matches the new position.
            UpdateRoomSnapshot(largeReplaySimulateRoom.ResultRoomSnapShot());
        }

        private void QuizControl_PageButtonClickExtraAction(object sender, PageButtonClickEventArgs args)
        {
        }

        private void ToggleStudentVideoCardButton_OnClick(object sender, RoutedEventArgs e)
        {
            var btn = sender as ImageToggleButton;
            // IsChecked is a nullable bool, and its value sets whether the mic area is shown.
            bool show = btn.IsChecked.Value;
            Context.Mic.ToggleMicArea(show);
        }

        private void CanvasOnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Changes under 1 pixel in both width and height are skipped. For example, 800x600 to
            // 800.4x600.7 does nothing, while 800 to 802 wide resizes and redraws.
            if (Math.Abs(e.NewSize.Width - e.PreviousSize.Width) < 1 && Math.Abs(e.NewSize.Height - e.PreviousSize.Height) < 1)
            {
                return;
            }
            // The keynote area takes the new size, and then the current page is redrawn at the
            // canvas's actual size.
            Context.PdfContent.InitKeynoteAreaSize(e.NewSize.Width, e.NewSize.Height);
            Context.Canvas.RedrawCurrentPage(Canvas.ActualWidth, Canvas.ActualHeight);
        }

        private void AppboxControl_OnRetryButonCLick()
        {
            AppBoxMixin.DownloadWebApp();
        }

        private void ShowSpeakingCard()
        {
            // The action may be invoked off the UI thread, so the animation is marshalled onto it.
            UIHelper.RunInUIThread(() =>
            {
                SpeakingCard.ShowSpeakingCardAnimation();
            });
        }

        protected override void CleanupRaw()
        {
            base.CleanupRaw();
            // Progress, night mode and speed are read before Context.Cleanup runs.
            DoExtraUnloadedWork(Context.ReplayProgress.CurrentProgress, Context.LessonStatus.NightMode, ReplaySpeed.CurrentSpeed);
            Context.Ballot.ShowOrHideBallotAnimation -= ShowOrHideBallotAnimation;
            Context.Cleanup();
        }

        private void ShowOrHideBallotAnimation(object sender, ToggleBallotCardAnimationEventArgs e)
        {
            BallotControl.ShowOrHideBallotAnimation(e.Show);
        }
    }
}
