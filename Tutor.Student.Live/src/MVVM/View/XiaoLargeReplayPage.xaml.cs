/*
 * Replay page for a recorded class. The constructor builds the view model through the locator,
 * sets the start position, and creates the AppBox mixin over the view model's PDF, canvas, lesson
 * status and data model. On load it runs the base load work, starts a "chatDuration" timer,
 * subscribes to four Messenger message types and starts the replay. Room info, page state, AppBox
 * state and reset snapshots are all reduced to one AppBox-state update for the mixin. A finished
 * seek rebuilds a snapshot from the simulated room and applies it the same way. Cleanup saves
 * progress, night mode and speed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using Tutor.Foundation;
using Tutor.Foundation.Json;
using Tutor.Foundation.Service;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.Logic.Model;
using Tutor.Logic.ViewModel;
using Tutor.Logic.View;
using Tutor.Student.MVVM.Control;
using Tutor.Student.MVVM.Mixin;
using Tutor.Student.MVVM.SubViewModel;
using Tutor.Student.MVVM.ViewModel;

namespace Tutor.Student.MVVM.View
{
    /// <summary>
    /// 小班课回放页面
    /// </summary>
    public sealed partial class XiaoLargeReplayPage : ReplayPageBase, IReplayLogicPage, Tutor.Student.MVVM.Interface.ILessonReplayPage
    {
        /// <summary>
        /// Hides the base Context so this page works with the concrete replay view model type.
        /// </summary>
        public new Tutor.Student.MVVM.ViewModel.XiaoLargeReplayPageViewModel Context { get; set; }

        /// <summary>
        /// These overrides hand the base page this page's named XAML elements.
        /// </summary>
        protected override System.Windows.Controls.Page ReplayPageRoot => RoomPageRoot;
        protected override System.Windows.Controls.Grid ToastContainer => ToastContainerGrid;
        protected override System.Windows.Controls.Grid LoadingContainer => FullPageContainer;
        protected override Tutor.Student.MVVM.Control.MarkInfoControl MarkInfoControl => MarkInfoTip;
        protected override ReplaySlider ReplaySlider => LessonReplayProgressControl.ReplaySlider;
        protected override ReplaySpeedControl ReplaySpeed => LessonReplaySpeed;
        protected override Tutor.UI.Control.VolumeControl Volume => VolumeControl;

        public XiaoLargeReplayPage(EpisodeDetailVo episode, TeamVo team, List<TeamVo> teams, double progress = .0, long initialNpt = 0)
            : base(episode)
        {
            // The view model is created before InitializeComponent, with the page as its last
            // argument, and becomes the DataContext before the XAML is built.
            DataContext = Context = LiveViewModelLocator.CreateXiaoLargeReplayPageViewModel(episode, team, teams, this);

            InitializeComponent();

            Context.Ballot.ShowOrHideBallotAnimation += ShowOrHideBallotAnimation;

            Context.InitialNpt = initialNpt;
            // A progress of 1 (within double.Epsilon) becomes 0, so a fully watched replay starts
            // over. For example, 1.0 gives 0, while 0.4 stays 0.4.
            Context.InitialProgress = Math.Abs(progress - 1) < double.Epsilon ? 0 : progress;

            // 初始化资源内容的大小
            Context.ReplayMark.PdfContainer = PdfContentContainer;

            // 初始化就创建AppBox Mixin
            AppBoxMixin = new AppBoxMixin(Context.PdfContent.WebAppAgent)
            {
                PdfContent = Context.PdfContent,
                Canvas = Context.Canvas,
                LessonStatus = Context.LessonStatus,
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

            // When initialization completes, the loading view collapses and the bottom bar
            // appears.
            LiveInitIndicator.Init(this, this.LoadingState, () =>
            {
                this.LoadingPage.Visibility = Visibility.Collapsed;
                BottomBarArea.Visibility = Visibility.Visible;
            }, LiveInitPhaseType.LiveReplay);

            Messenger.Default.Register<ProtoMessage>(this, OnProtoMessage);
            Messenger.Default.Register<EngineErrorMessage>(this, OnEngineError);
            Messenger.Default.Register<PlayWindowStateChangedMessage>(this, OnWindowStateChanged);
            Messenger.Default.Register<ReplayPlayerMessage>(this, OnReplayPlayerMessage);
            // The speed selector is reset to index 1 before the replay starts. Reconnect does the
            // same.
            this.ReplaySpeed.CurSpeedIndex = 1;

            Context.StartReplay();

            // The speaking-card action is set after StartReplay.
            Context.Speaking.ShowSpeakingCardAction = ShowSpeakingCard;
            SpeakingCard.HideWhenNotShowed(Context.Speaking);
        }

        private void OnPageUnLoaded(object sender, RoutedEventArgs e)
        {
            OnPageUnloadedBase();
            // The player is destroyed only after the base unload work has run.
            Context.ReplayProgress.DestroyPlayer();
        }

        /// <summary>
        /// Only three player message types are handled, and others are ignored. For SeekFinished, a
        /// SimulateRoom that is not a LargeReplaySimulateRoom reaches OnSeekFinished as null.
        /// </summary>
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

                    OnSeekFinished(message.SimulateRoom as Model.LargeReplaySimulateRoom);
                    break;
            }
        }

        private void OnWindowStateChanged(PlayWindowStateChangedMessage state)
        {
            // Only Maximized counts; Normal and Minimized both clear IsMaximized.
            Context.IsMaximized = state.State == WindowState.Maximized;
        }

        protected override void Reconnect()
        {
            // Order: base reconnect first, then the speed reset, then the view model's reconnect.
            base.Reconnect();
            this.ReplaySpeed.CurSpeedIndex = 1;
            Context.Reconnect();
        }

        #region 接收消息

        /// <summary>
        /// All four commands end in OnAppBoxState. Room info goes through OnPageState, which skips
        /// a null page state, while LargePageState reads AppBoxState directly.
        /// </summary>
        private void OnProtoMessage(ProtoMessage message)
        {
            var proto = message.ProtoTuple.Proto;

            switch (message.CommandType)
            {
                case Tutor.Foundation.Proto.CommandType.LargeRoomInfo:
                    OnRoomInfo(proto as Tutor.Foundation.Proto.LargeProto.RoomInfoProto);
                    break;

                case Tutor.Foundation.Proto.CommandType.AppBoxState:
                    OnAppBoxState(proto as Tutor.Foundation.Proto.CommonProto.AppBoxStateProto);
                    break;

                case Tutor.Foundation.Proto.CommandType.LargePageState:
                    OnAppBoxState((proto as Tutor.Foundation.Proto.LargeProto.PageStateProto).AppBoxState);
                    break;

                case Tutor.Foundation.Proto.CommandType.LargeRoomSnapshot:
                    OnRoomSnapshot(proto as Tutor.Foundation.Proto.LargeProto.RoomSnapshotProto);
                    break;
            }
        }

        private void OnPageState(Tutor.Foundation.Proto.LargeProto.PageStateProto proto)
        {
            if (proto == null)
            {
                return;
            }

            OnAppBoxState(proto.AppBoxState);
        }

        private void OnAppBoxState(Tutor.Foundation.Proto.CommonProto.AppBoxStateProto proto)
        {
            AppBoxMixin.OnAppBoxState(proto, false);
        }

        private void OnRoomInfo(Tutor.Foundation.Proto.LargeProto.RoomInfoProto roomInfo)
        {
            OnPageState(roomInfo.PageState);
        }

        private void OnRoomSnapshot(Tutor.Foundation.Proto.LargeProto.RoomSnapshotProto proto)
        {
            // Only snapshots marked Reset are applied; others are ignored here.
            if (proto.Reset)
            {
                UpdateRoomSnapshot(proto);
            }
        }

        private void UpdateRoomSnapshot(Tutor.Foundation.Proto.LargeProto.RoomSnapshotProto roomSnapshot)
        {
            OnRoomInfo(roomSnapshot.RoomInfo);
        }

        private void OnSeekFinished(Model.LargeReplaySimulateRoom largeReplaySimulateRoom)
        {
            // The simulated room's end state is applied as a reset snapshot, and StartTimer runs
            // only after it has been applied.
            var snapShot = largeReplaySimulateRoom.ResultRoomSnapShot();
            this.UpdateRoomSnapshot(snapShot);
            StartTimer();
        }

        #endregion

        private void QuizControl_PageButtonClickExtraAction(object sender, PageButtonClickEventArgs args)
        {
        }

        private void ToggleStudentVideoCardButton_OnClick(object sender, RoutedEventArgs e)
        {
            // The button's checked state decides whether the mic area is shown.
            var flag = ToggleStudentVideoCardButton.IsChecked.Value;

            Context.Mic.ToggleMicArea(flag);
        }

        private void CanvasOnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Changes under one pixel in both width and height are ignored. For example, 800×600
            // to 800.4×600.7 is skipped, while 800 to 802 resizes the keynote area and redraws at
            // the canvas's actual size.
            if (Math.Abs(e.NewSize.Width - e.PreviousSize.Width) < 1
                && Math.Abs(e.NewSize.Height - e.PreviousSize.Height) < 1)
            {
                return;
            }

            Context.PdfContent.InitKeynoteAreaSize(e.NewSize.Width, e.NewSize.Height);
            Context.Canvas.RedrawCurrentPage(Canvas.ActualWidth, Canvas.ActualHeight);
        }

        private void AppboxControl_OnRetryButonCLick()
        {
            // The retry button starts the web app download again through the mixin.
            AppBoxMixin.DownloadWebApp();
        }

        private void ShowSpeakingCard()
        {
            // The view model may invoke this action off the UI thread, so the animation is
            // dispatched to it.
            UIHelper.RunInUIThread(() =>
            {
                this.SpeakingCard.ShowSpeakingCardAnimation();
            });
        }

        protected override void CleanupRaw()
        {
            base.CleanupRaw();
            // Progress, night mode and speed are read before Context.Cleanup runs below.
            DoExtraUnloadedWork(Context.ReplayProgress.CurrentProgress, Context.LessonStatus.NightMode, this.ReplaySpeed.CurrentSpeed);

            // Detaches the handler attached in the constructor, so the ballot view model no longer
            // refers to this page.
            Context.Ballot.ShowOrHideBallotAnimation -= ShowOrHideBallotAnimation;
            Context.Cleanup();
        }

        private void ShowOrHideBallotAnimation(object sender, ToggleBallotCardAnimationEventArgs e)
        {
            // Forwards the event's Show flag to the ballot control.
            BallotControl.ShowOrHideBallotAnimation(e.Show);
        }
    }
}
