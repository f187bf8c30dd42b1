/*
 * Code-behind for the replay page. The constructor builds the view model and stores the start
 * position; loading then starts the loading indicator, subscribes to messenger channels and starts
 * replay. Room-info and reset room-snapshot protocol messages, and the simulated room produced
 * when a seek finishes, all pass through UpdateRoomSnapshot to OnRoomInfo and then OnPageState.
 * Unloading destroys the replay player, and cleanup hands the final progress, night mode and speed
 * to the base class before the view model is cleaned up. Overridden properties give the base class
 * the page's named controls.
 */
using GalaSoft.MvvmLight.Messaging;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.LargeProto;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.Student.MVVM.View.Base;
using Tutor.Student.MVVM.ViewModel;
using Tutor.Student.MVVM.Model;
using Tutor.Student.Replay;
using Tutor.Student.MVVM.Control;

namespace Tutor.Student.MVVM.View
{
    /// <summary>
    /// XiaoLargeForeReplayPage.xaml 的交互逻辑
    /// </summary>
    public sealed partial class XiaoLargeForeReplayPage : ReplayPageBase
    {
        #region Constructors

        public XiaoLargeForeReplayPage(EpisodeDetailVo episode, TeamVo team, List<TeamVo> teams, double progress = 0, long initialNpt = 0)
            : base(episode)
        {
            // DataContext is set before InitializeComponent, so bindings in the XAML find the view
            // model while the elements are being created.
            DataContext = Context = LiveViewModelLocator.CreateXiaoLargeForeReplayPageViewModel(episode, team, teams, this);
            InitializeComponent();
            Context.InitialNpt = initialNpt;
            // A progress of 1 (a finished replay) is reset to 0, so the replay starts over. For
            // example, 1.0 becomes 0 and 0.4 stays 0.4. The value is compared within
            // double.Epsilon rather than with ==.
            Context.InitialProgress = Math.Abs(progress - 1) < double.Epsilon ? 0 : progress;
        }

        #endregion
        #region Public Fields

        public XiaoLargeForeReplayPageViewModel Context { get; set; }

        #endregion
        #region Event Handlers

        void OnPageLoaded(object sender, RoutedEventArgs e)
        {
            OnPageLoadedBase();

            FrogEnv.Duration("chatDuration").Start();
            // The callback hides the loading page and shows the bottom bar only when the indicator
            // invokes it for the LiveReplay phase.
            LiveInitIndicator.Init(this, LoadingState, () =>
            {
                LoadingPage.Visibility = Visibility.Collapsed;
                BottomBarArea.Visibility = Visibility.Visible;
            }, LiveInitPhaseType.LiveReplay);
            // The page registers itself as recipient for all four message types, so each message
            // type is routed to its own handler.
            Messenger.Default.Register<ProtoMessage>(this, OnProtoMessage);
            Messenger.Default.Register<EngineErrorMessage>(this, OnEngineError);
            Messenger.Default.Register<PlayWindowStateChangedMessage>(this, OnWindowStateChanged);
            Messenger.Default.Register<ReplayPlayerMessage>(this, OnReplayPlayerMessage);
            // The speed index is set before StartReplay, so the player starts at that speed.
            ReplaySpeed.CurSpeedIndex = 1;
            Context.StartReplay();
        }

        void OnPageUnLoaded(object sender, RoutedEventArgs e)
        {
            OnPageUnloadedBase();
            Context.ReplayProgress.DestroyPlayer();
        }

        void OnReplayPlayerMessage(ReplayPlayerMessage message)
        {
            switch (message.MessageType)
            {
                case ReplayPlayerMessageType.Initialized:
                    OnReplayPlayerInitialized();
                    break;

                case ReplayPlayerMessageType.SeekQueued:
                    OnSeekStarted();
                    break;

                case ReplayPlayerMessageType.SeekDone:
                    // For SeekDone, the message's SimulateRoom is expected to be a
                    // LargeReplaySimulateRoom.
                    OnSeekFinished(message.SimulateRoom as LargeReplaySimulateRoom);
                    break;
            }
        }

        void OnWindowStateChanged(PlayWindowStateChangedMessage state)
        {
            // Only Maximized sets this to true; the Normal and Minimized states both give false.
            Context.IsMaximized = state.State == WindowState.Maximized;
        }

        protected override void Reconnect()
        {
            base.Reconnect();
            Context.Reconnect();
        }

        void OnProtoMessage(ProtoMessage message)
        {
            IExtensible proto = message.ProtoTuple.Proto;
            switch (message.CommandType)
            {
                case CommandType.ROOM_INFO:
                    OnRoomInfo(proto as RoomInfoProto);
                    break;
                case CommandType.ROOM_SNAPSHOT:
                    OnRoomSnapshot(proto as RoomSnapshotProto);
                    break;
            }
        }

        void OnPageState(PageStateProto proto)
        {
        }

        void OnRoomInfo(RoomInfoProto roomInfo)
        {
            OnPageState(roomInfo.PageState);
        }

        void OnRoomSnapshot(RoomSnapshotProto proto)
        {
            // Only snapshots with Reset set rebuild the page state; other snapshots are ignored
            // here.
            if (proto.Reset)
            {
                UpdateRoomSnapshot(proto);
            }
        }

        void UpdateRoomSnapshot(RoomSnapshotProto roomSnapshot)
        {
            OnRoomInfo(roomSnapshot.RoomInfo);
        }

        void OnSeekFinished(LargeReplaySimulateRoom largeReplaySimulateRoom)
        {
            // After a seek, the snapshot from the simulated room is applied the same way as a
            // reset snapshot, so the page shows the state at the new position.
            UpdateRoomSnapshot(largeReplaySimulateRoom.ResultRoomSnapShot());
        }

        void PdfOnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The keynote area is resized to match each new size of the slide image.
            Context.PdfContent.InitKeynoteAreaSize(e.NewSize.Width, e.NewSize.Height);
        }
        #endregion
        #region Other Methods

        protected override void CleanupRaw()
        {
            base.CleanupRaw();
            // Progress, night mode and speed are read and passed on before Context.Cleanup runs,
            // while the view model still holds them.
            DoExtraUnloadedWork(Context.ReplayProgress.CurrentProgress, Context.LessonStatus.NightMode,
                ReplaySpeed.CurrentSpeed);
            Context.Cleanup();
        }

        #endregion
        #region Properties

        /// <summary>
        /// Each of these overrides gives the base class one of this page's named XAML elements.
        /// </summary>
        protected override Page ReplayPageRoot => RoomPageRoot;
        protected override Grid ToastContainer => ToastContainerGrid;
        protected override Grid LoadingContainer => FullPageContainer;
        protected override ReplaySlider ReplaySlider => LessonReplayProgressControl.ReplaySlider;
        protected override ReplaySpeedControl ReplaySpeed => LessonReplaySpeed;
        protected override VolumeControl Volume => VolumeControl;

        #endregion
    }
}
