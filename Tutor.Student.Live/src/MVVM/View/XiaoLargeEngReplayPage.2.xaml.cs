/*
 * Replay page of a large English class. It builds the replay view model and the app box helper,
 * hands the base page its layout elements, and on load subscribes to proto, engine error, window
 * and player messages before starting the replay. Player messages drive the base page's
 * initialization and seek hooks. After a seek, the room state is rebuilt from the simulated room's
 * snapshot, and only then does the timer restart. Proto messages carry app box state to the
 * helper, and cleanup posts the watched progress.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Tutor.Foundation.Json;
using Tutor.Logic.Message;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using Tutor.UI.Convert;
using Tutor.Foundation.Proto.LargeProto;
using Tutor.Student.MVVM.ViewModel;
using Tutor.Foundation.Proto;
using Tutor.Student.MVVM.Control;
using Tutor.Student.MVVM.Interface;
using Tutor.Logic;
using Tutor.Logic.Live;
using Tutor.Student.MVVM.Model;
using Tutor.Student.MVVM.SubViewModel;
using Tutor.UI.Behavior;
using Tutor.UI.Control;

namespace Tutor.Student.MVVM.View
{
    public sealed partial class XiaoLargeEngReplayPage : IReplayPage, ILessonReplayPage
    {
        public XiaoLargeEngReplayPageViewModel Context
        {
            get;
            set;
        }

        /// <summary>
        /// Points the base page's slots at this page's named XAML elements. The page root is what
        /// the mark tip is positioned against, and the full-page grid holds the loading notices.
        /// </summary>
        protected override Page ReplayPageRoot
        {
            get { return RoomPageRoot; }
        }

        protected override Grid ToastContainer
        {
            get { return ToastContainerGrid; }
        }

        protected override Grid LoadingContainer
        {
            get { return FullPageContainer; }
        }

        protected override MarkInfoControl MarkInfoControl
        {
            get { return MarkInfoTip; }
        }

        protected override ReplaySlider ReplaySlider
        {
            get { return LessonReplayProgressControl.ReplaySlider; }
        }

        protected override ReplaySpeedControl ReplaySpeed
        {
            get { return LessonReplaySpeed; }
        }

        protected override VolumeControl Volume
        {
            get { return VolumeControl; }
        }

        public XiaoLargeEngReplayPage(EpisodeDetailVo episode, TeamVo team,List<TeamVo> teams, double progress = 0, long initialNpt = 0)
            : base(episode)
        {
            // The DataContext is set before InitializeComponent, so bindings find the view model
            // as soon as they are created.
            DataContext = Context = LiveViewModelLocator.CreateXiaoLargeEngReplayPageViewModel(episode, team,teams, this);

            InitializeComponent();
            Context.Ballot.ShowOrHideBallotAnimation += ShowOrHideBallotAnimation;
            Context.InitialNpt = initialNpt;
            // A progress of exactly 1, a finished replay, starts again from 0; a progress of 0.4
            // is kept.
            Context.InitialProgress = Math.Abs(progress - 1) < Double.Epsilon ? 0 : progress;

            Context.ReplayMark.PdfContainer = PdfContentContainer;
            // The app box helper uses this page for its loading notices, toasts and message boxes,
            // and runs in replay mode.
            AppBoxMixin = new Mixin.AppBoxMixin(Context.PdfContent.WebAppAgent)
            {
                PdfContent = Context.PdfContent,
                Canvas = Context.Canvas,
                LessonStatus = this.Context.LessonStatus,
                AppBoxContainer = this.AppBoxContainer,
                LargeDataModel = Context.DataModel,
                LoadingService = this,
                ToastService = this,
                MessageBoxService = this,
                IsReplay = true,
            };
        }

        private void OnPageLoaded(object sender, RoutedEventArgs e)
        {
            OnPageLoadedBase();
            FrogEnv.Duration("chatDuration").Start();

            // When initialization is finished, the loading page is collapsed and the bottom bar is
            // shown.
            LiveInitIndicator.Init(this, this.LoadingState, () =>
            {
                this.LoadingPage.Visibility = Visibility.Collapsed;
                this.BottomBarArea.Visibility = Visibility.Visible;
            }, LiveInitPhaseType.LiveReplay);

            // These registrations are removed by the base cleanup, which unregisters everything
            // registered by this page.
            Messenger.Default.Register<ProtoMessage>(this, OnProtoMessage);
            Messenger.Default.Register<EngineErrorMessage>(this, OnEngineError);

            Messenger.Default.Register<PlayWindowStateChangedMessage>(this, OnWindowStateChanged);
            Messenger.Default.Register<ReplayPlayerMessage>(this,OnReplayPlayerMessage);
            ReplaySpeed.CurSpeedIndex = 1;
            this.Context.StartReplay();
        }

        private void OnPageUnLoaded(object sender, RoutedEventArgs e)
        {
            OnPageUnloadedBase();
            // By this point the base unload has already run Cleanup, which read the current
            // progress, so the player is destroyed only after that read.
            this.Context.ReplayProgress.DestroyPlayer();
        }

        private void OnReplayPlayerMessage(ReplayPlayerMessage message)
        {
            switch (message.MessageType)
            {
                case ReplayPlayerMessageType.InitializeFinished:
                    this.OnReplayPlayerInitialized();
                    break;
                case ReplayPlayerMessageType.SeekStarted:
                    OnSeekStarted();
                    break;
                case ReplayPlayerMessageType.SeekFinished:
                    OnSeekFinished((LargeReplaySimulateRoom)message.SimulateRoom);
                    break;
            }
        }

        private void OnWindowStateChanged(PlayWindowStateChangedMessage state)
        {
            this.Context.IsMaximized = (state.State == WindowState.Maximized);
        }

        /// <summary>
        /// The base reconnect stops the timer and marks the engine as disconnected before the speed
        /// and the room restart.
        /// </summary>
        protected override void Reconnect()
        {
            base.Reconnect();
            ReplaySpeed.CurSpeedIndex = 1;
            this.Context.Reconnect();
        }

        private void OnProtoMessage(ProtoMessage message)
        {
            var proto_obj = message.ProtoTuple.Proto;
            switch (message.CommandType)
            {
                case CommandType.LargeRoomInfo:
                    OnRoomInfo((RoomInfoProto)proto_obj);
                    break;
                case CommandType.AppBoxState:
                    OnAppBoxState((Tutor.Foundation.Proto.CommonProto.AppBoxStateProto)proto_obj);
                    break;
                // A page state carries the app box state directly, while room info and snapshots
                // reach it through their page state.
                case CommandType.LargePageState:
                    OnAppBoxState(((PageStateProto)proto_obj).AppBoxState);
                    break;
                case CommandType.LargeRoomSnapshot:
                    OnRoomSnapshot((RoomSnapshotProto)proto_obj);
                    break;
            }
        }

        private void OnPageState(PageStateProto proto)
        {
            if (proto == null)
            {
                return;
            }
            this.OnAppBoxState(proto.AppBoxState);
        }


        private void OnAppBoxState(Tutor.Foundation.Proto.CommonProto.AppBoxStateProto proto)
        {
            this.AppBoxMixin.OnAppBoxState(proto, false);
        }

        private void OnRoomInfo(Tutor.Foundation.Proto.LargeProto.RoomInfoProto roomInfo)
        {
            this.OnPageState(roomInfo.PageState);
        }

        private void OnRoomSnapshot(RoomSnapshotProto proto)
        {
            // Only snapshots flagged as a reset are applied.
            if (proto.Reset)
            {
                this.UpdateRoomSnapshot(proto);
            }
        }

        private void UpdateRoomSnapshot(RoomSnapshotProto roomSnapshot)
        {
            this.OnRoomInfo(roomSnapshot.RoomInfo);
        }

        private void OnSeekFinished(LargeReplaySimulateRoom largeReplaySimulateRoom)
        {
            // The room's state at the seek target comes from the simulated room, and the timer,
            // stopped when the seek started, resumes afterwards.
            var roomInfo = largeReplaySimulateRoom.ResultRoomSnapShot();
            this.UpdateRoomSnapshot(roomInfo);
            StartTimer();
        }

        private void ContinousQuizControlPageButtonClickExtraAction(object sender, PageButtonClickEventArgs args)
        {

        }

        private void ToggleStudentVideoCardButton_OnClick(object sender, RoutedEventArgs e)
        {
            bool isChecked = ToggleStudentVideoCardButton.IsChecked.Value;
            this.Context.Mic.ToggleMicArea(isChecked);
        }

        private void CanvasOnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Changes under 1 px in both width and height are ignored: 800×600 to 800.5×600.4 is
            // skipped, while 800×600 to 801×600 resizes and redraws.
            if (Math.Abs(e.NewSize.Width - e.PreviousSize.Width) < 1)
            {
                if (Math.Abs(e.NewSize.Height - e.PreviousSize.Height) < 1)
                {
                    return;
                }
            }
            Context.PdfContent.InitKeynoteAreaSize(e.NewSize.Width, e.NewSize.Height);
            Context.Canvas.RedrawCurrentPage(Canvas.ActualWidth, Canvas.ActualHeight);
        }

        private void AppboxControl_OnRetryButonCLick()
        {
            this.AppBoxMixin.DownloadWebApp();
        }

        protected override void CleanupRaw()
        {
            // The base cleanup runs first. The progress and speed are then read at once and posted
            // in the background.
            base.CleanupRaw();
            this.DoExtraUnloadedWork(Context.ReplayProgress.CurrentProgress, this.Context.LessonStatus.NightMode, ReplaySpeed.CurrentSpeed);
            // The ballot handler is removed before the view model is cleaned up.
            Context.Ballot.ShowOrHideBallotAnimation -= ShowOrHideBallotAnimation;
            Context.Cleanup();
        }

        private void ShowOrHideBallotAnimation(object sender, ToggleBallotCardAnimationEventArgs e)
        {
            BallotControl.ShowOrHideBallotAnimation(e.Show);
        }
    }
}
