/*
 * Code-behind for a replay page of a large class. The constructor builds the view model from the
 * episode and teams, stores the start position, and wires an AppBoxMixin to the view model's PDF
 * content, canvas, lesson status and data model, with this page acting as its loading, toast and
 * message box service. Loading the page starts the indicator, subscribes to four messenger
 * channels and starts replay. Room info, app box state, page state and reset snapshot messages end
 * in AppBoxMixin.OnAppBoxState, and so does the simulated room produced after a seek. Cleanup
 * passes the final progress, night mode and speed on before the view model is cleaned up.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Tutor.Foundation.Service;
using Tutor.Foundation.Json;
using Tutor.Foundation.Util;
using Tutor.Logic.Message;
using Tutor.UI.Control;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using System.Windows.Shell;
using Tutor.Student.Replay;
using Tutor.Logic.View;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.MVVM.ViewModel;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.LargeProto;
using Tutor.Foundation.Proto.CommonProto;
using Tutor.Logic.Live;
using System.Windows.Interop;
using Tutor.Student.MVVM.Mixin;
using Tutor.Student.MVVM.Control;
using GalaSoft.MvvmLight.Command;
using System;
using System.Windows.Media.Animation;
using Tutor.Logic.Live;
using Tutor.Student.Live;
using Tutor.Student.MVVM.Model;
using Tutor.Student.MVVM.ViewModel;

namespace Tutor.Student.MVVM.View
{
    /// <summary>
    /// XiaoLargeForeReplayPage.xaml 的交互逻辑
    /// </summary>
    public sealed partial class XiaoLargeForeReplayPage : ReplayPageBase, ILessonReplayPage
    {
        /// <summary>
        /// Each of these overrides gives the base class one of this page's named XAML elements.
        /// </summary>
        protected override Page ReplayPageRoot => RoomPageRoot;
        protected override Grid ToastContainer => ToastContainerGrid;
        protected override Grid LoadingContainer => FullPageContainer;
        protected override ReplaySlider ReplaySlider => LessonReplayProgressControl.ReplaySlider;
        protected override ReplaySpeedControl ReplaySpeed => LessonReplaySpeed;
        protected override VolumeControl Volume => VolumeControl;
        public XiaoLargeForeReplayPageViewModel Context { get; set; }

        public XiaoLargeForeReplayPage(EpisodeDetailVo episode, TeamVo team, List<TeamVo> teams, double progress = 0, long initialNpt=0)
            : base(episode)
        {
            // DataContext is set before InitializeComponent, so XAML bindings find the view model
            // while the elements are created.
            DataContext = Context = LiveViewModelLocator.CreateXiaoLargeForeReplayPageViewModel(episode, team, teams, this);

            InitializeComponent();
            Context.InitialNpt = initialNpt;
            // A progress of 1 (a finished replay) restarts from 0. For example, 1.0 becomes 0 and
            // 0.4 stays 0.4. The difference must be below double.Epsilon, so only exactly 1.0 is
            // reset.
            Context.InitialProgress = Math.Abs(progress - 1) < double.Epsilon ? 0 : progress;
            // The mixin is built after InitializeComponent because it needs AppBoxContainer, a
            // named element that InitializeComponent assigns.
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

        #region 页面事件

        private void OnPageLoaded(object sender, RoutedEventArgs e)
        {
            OnPageLoadedBase();
            FrogEnv.Duration("chatDuration").Start();
            // The callback hides the loading page and shows the bottom bar when the indicator
            // invokes it for the LiveReplay phase.
            LiveInitIndicator.Init(this, LoadingState,
                () =>
                {
                    LoadingPage.Visibility = Visibility.Collapsed;
                    BottomBarArea.Visibility = Visibility.Visible;
                }, LiveInitPhaseType.LiveReplay);
            // The page itself is the recipient for all four registrations, and each message type
            // goes to its own handler.
            Messenger.Default.Register<ProtoMessage>(this, OnProtoMessage);
            Messenger.Default.Register<EngineErrorMessage>(this, OnEngineError);
            Messenger.Default.Register<PlayWindowStateChangedMessage>(this, OnWindowStateChanged);
            Messenger.Default.Register<ReplayPlayerMessage>(this, OnReplayPlayerMessage);

            // The speed index is set to 1 before StartReplay, so the new player starts at that
            // speed.
            ReplaySpeed.CurSpeedIndex = 1;
            Context.StartReplay();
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
                case ReplayPlayerMessageType.InitializeFinished:
                    OnReplayPlayerInitialized();
                    break;
                case ReplayPlayerMessageType.SeekStarted:
                    OnSeekStarted();
                    break;
                case ReplayPlayerMessageType.SeekFinished:
                    // The direct cast throws InvalidCastException if SimulateRoom is of another
                    // room type.
                    OnSeekFinished((LargeReplaySimulateRoom)message.SimulateRoom);
                    break;
            }
        }

        private void OnWindowStateChanged(PlayWindowStateChangedMessage state)
        {
            // Only Maximized gives true; Normal and Minimized both give false.
            Context.IsMaximized = state.State == WindowState.Maximized;
        }

        protected override void Reconnect()
        {
            base.Reconnect();
            // The speed index is reset to 1 after a reconnect, as it is on load.
            ReplaySpeed.CurSpeedIndex = 1;
            Context.Reconnect();
        }

        #endregion

        #region  长连接消息

        private void OnProtoMessage(ProtoMessage message)
        {
            var protoMessage = message.ProtoTuple.Proto;
            switch (message.CommandType)
            {
                // Each case casts the payload directly to the proto type its command carries. A
                // LargePageState message is handled by its AppBoxState alone.
                case CommandType.LargeRoomInfo:
                    OnRoomInfo((RoomInfoProto)protoMessage);
                    break;
                case CommandType.AppBoxState:
                    OnAppBoxState((AppBoxStateProto)protoMessage);
                    break;
                case CommandType.LargePageState:
                    OnAppBoxState(((PageStateProto)protoMessage).AppBoxState);
                    break;
                case CommandType.LargeRoomSnapshot:
                    OnRoomSnapshot((RoomSnapshotProto)protoMessage);
                    break;
            }
        }

        private void OnPageState(PageStateProto proto)
        {
            // A room info without page state leaves the app box unchanged.
            if (proto == null)
            {
                return;
            }

            OnAppBoxState(proto.AppBoxState);
        }

        private void OnAppBoxState(AppBoxStateProto proto)
        {
            AppBoxMixin.OnAppBoxState(proto);
        }

        private void OnRoomInfo(RoomInfoProto roomInfo)
        {
            OnPageState(roomInfo.PageState);
        }

        private void OnRoomSnapshot(RoomSnapshotProto proto)
        {
            // Only snapshots with Reset set are applied; any other snapshot is ignored here.
            if (proto.Reset)
            {
                UpdateRoomSnapshot(proto);
            }
        }

        private void UpdateRoomSnapshot(RoomSnapshotProto roomSnapshot)
        {
            // The snapshot goes through room info and then page state, so a reset ends in the same
            // app box update as a plain room info message.
            OnRoomInfo(roomSnapshot.RoomInfo);
        }
        #endregion 长连接消息

        #region  播放器事件

        private void OnSeekFinished(LargeReplaySimulateRoom largeReplaySimulateRoom)
        {
            // The simulated room's snapshot is applied before StartTimer runs, so the page shows
            // the state at the new position.
            UpdateRoomSnapshot(largeReplaySimulateRoom.ResultRoomSnapShot());
            StartTimer();
        }
        #endregion

        private void AppboxControl_OnRetryButonCLick()
        {
            // A retry downloads the web app again through the mixin.
            AppBoxMixin.DownloadWebApp();
        }

        protected override void CleanupRaw()
        {
            base.CleanupRaw();
            // Progress, night mode and speed are read before Context.Cleanup runs, while the view
            // model still holds them.
            DoExtraUnloadedWork(Context.ReplayProgress.CurrentProgress,
                Context.LessonStatus.NightMode, ReplaySpeed.CurrentSpeed);
            Context.Cleanup();
        }
    }
}
