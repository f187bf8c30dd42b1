/*
 * Code-behind for the replay page, connecting the XAML elements to a view model built by the
 * locator. The constructor creates the view model, subscribes to its ballot animation event and
 * seeds the starting position. Page load registers messenger handlers and then starts the replay.
 * Snapshot and seek results are funnelled through UpdateRoomSnapshot into OnRoomInfo. Cleanup
 * passes progress, night mode and speed on, removes the ballot subscription and cleans up the view
 * model.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.LargeProto;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.Student.MVVM.Control;
using Tutor.Student.MVVM.Model;
using Tutor.Student.MVVM.SubViewModel;
using Tutor.Student.MVVM.ViewModel;

namespace Tutor.Student.MVVM.View
{
    public sealed partial class XiaoLargeEngReplayPage
    {
        public XiaoLargeEngReplayPage(EpisodeDetailVo episode, TeamVo team, List<TeamVo> teams,
            double progress = 0, long initialNpt = 0)
            : base(episode)
        {
            // The view model is created first because the lines after InitializeComponent read
            // Context.Ballot and Context.ReplayMark.
            DataContext = Context = LiveViewModelLocator.CreateXiaoLargeEngReplayPageViewModel(episode, team, teams, this);
            InitializeComponent();
            Context.Ballot.ShowOrHideBallotAnimation += ShowOrHideBallotAnimation;

            Context.InitialNpt = initialNpt;
            // A finished replay restarts from the beginning: progress 1.0 becomes 0, while 0.4
            // stays 0.4. The epsilon test makes this an exact-equality check.
            Context.InitialProgress = Math.Abs(progress - 1) < double.Epsilon ? 0 : progress;
            // PdfContentContainer only exists after InitializeComponent, so this assignment must
            // follow it.
            Context.ReplayMark.PdfContainer = PdfContentContainer;
        }

        public XiaoLargeEngReplayPageViewModel Context
        {
            get;set;
        }

        /// <summary>
        /// These overrides hand named XAML elements to the base class, which works with them
        /// without knowing this page's layout.
        /// </summary>
        protected override Page ReplayPageRoot
        {
            get
            {
                return RoomPageRoot;
            }
        }

        protected override Grid ToastContainer
        {
            get
            {
                return ToastContainerGrid;
            }
        }

        protected override Grid LoadingContainer
        {
            get
            {
                return FullPageContainer;
            }
        }

        protected override MarkInfoControl MarkInfoControl
        {
            get
            {
                return MarkInfoTip;
            }
        }

        protected override ReplaySlider ReplaySlider
        {
            get
            {
                // The slider lives inside the progress control rather than being a named element
                // of this page.
                return LessonReplayProgressControl.ReplaySlider;
            }
        }

        protected override ReplaySpeedControl ReplaySpeed
        {
            get
            {
                return LessonReplaySpeed;
            }
        }

        protected override VolumeControl Volume
        {
            get
            {
                return VolumeControl;
            }
        }

        private void OnPageLoaded(object sender, RoutedEventArgs e)
        {
            Context.ShowReplayNoCoinsAlertIfNeeded();
            
            OnPageLoadedBase();

            FrogEnv.Duration("chatDuration").Start();

            // The callback reveals the bottom bar, which the XAML starts as Hidden, and hides the
            // loading page.
            LiveInitIndicator.Init(this, LoadingState, () =>
            {
                LoadingPage.Visibility = Visibility.Hidden;
                BottomBarArea.Visibility = Visibility.Visible;
            });

            // The handlers are registered before StartReplay, so messages produced once the replay
            // starts can reach them.
            Messenger.Default.Register<ProtoMessage>(this, OnProtoMessage);
            Messenger.Default.Register<EngineErrorMessage>(this, OnEngineError);
            Messenger.Default.Register<PlayWindowStateChangedMessage>(this, OnWindowStateChanged);
            Messenger.Default.Register<ReplayPlayerMessage>(this, OnReplayPlayerMessage);

            ReplaySpeed.CurSpeedIndex = 1;

            // Speed index 1 is selected before playback begins.
            Context.StartReplay();
        }

        private void OnPageUnLoaded(object sender, RoutedEventArgs e)
        {
            OnPageUnloadedBase();

            // Base unload handling runs first, and the player is destroyed after it.
            Context.ReplayProgress.DestroyPlayer();
        }

        private void OnReplayPlayerMessage(ReplayPlayerMessage message)
        {
            // Player message types other than these three are ignored.
            switch (message.MessageType)
            {
                case ReplayPlayerMessageType.Initialized:
                    OnReplayPlayerInitialized();
                    break;
                case ReplayPlayerMessageType.SeekStarted:
                    OnSeekStarted();
                    break;
                case ReplayPlayerMessageType.SeekCompleted:
                    // The simulate room is cast to the large-class type, so any other type throws
                    // InvalidCastException.
                    OnSeekFinished((LargeReplaySimulateRoom)message.SimulateRoom);
                    break;
            }
        }

        private void OnWindowStateChanged(PlayWindowStateChangedMessage state)
        {
            // Only Maximized sets the flag; Normal and Minimized both clear it.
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

            // The proto is cast according to the command type; all other commands are ignored.
            switch (message.CommandType)
            {
                case CommandType.RoomInfo:
                    OnRoomInfo((RoomInfoProto)proto);
                    break;
                case CommandType.RoomSnapshot:
                    OnRoomSnapshot((RoomSnapshotProto)proto);
                    break;
            }
        }

        private void OnPageState(PageStateProto proto)
        {
        }

        private void OnRoomInfo(RoomInfoProto roomInfo)
        {
            OnPageState(roomInfo.PageState);
        }

        private void OnRoomSnapshot(RoomSnapshotProto proto)
        {
            // Only reset snapshots rebuild the room; non-reset snapshots are dropped.
            if (proto.Reset)
            {
                UpdateRoomSnapshot(proto);
            }
        }

        private void UpdateRoomSnapshot(RoomSnapshotProto roomSnapshot)
        {
            // Snapshots reuse the RoomInfo path, so live room info and snapshots are handled
            // identically.
            OnRoomInfo(roomSnapshot.RoomInfo);
        }

        private void OnSeekFinished(LargeReplaySimulateRoom largeReplaySimulateRoom)
        {
            // The seek result is applied without the Reset check, so the room is always rebuilt
            // after a seek.
            UpdateRoomSnapshot(largeReplaySimulateRoom.ResultRoomSnapShot());
        }

        private void ContinuousQuizControlPageButtonClickExtraAction(object sender, PageButtonClickEventArgs args)
        {
        }
        
        private void ToggleStudentVideoCardButton_OnClick(object sender, RoutedEventArgs e)
        {
            // The button's checked state decides whether the mic area is shown.
            var show = ToggleStudentVideoCardButton.IsChecked.Value;
            Context.Mic.ToggleMicArea(show);
        }
        
        //课件尺寸调整关键节点1
        private void PdfOnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            Context.PdfContent.InitKeynoteAreaSize(e.NewSize.Width, e.NewSize.Height);
        }

        private void CanvasOnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Canvas and RealtimeCanvas both use this handler, and both redraw at Canvas's size.
            // Changes under one unit are ignored: 800×600 to 800.4×600 skips the redraw, while
            // 801×600 redraws.
            if (Math.Abs(e.NewSize.Width - e.PreviousSize.Width) >= 1 || Math.Abs(e.NewSize.Height - e.PreviousSize.Height) >= 1)
            {
                Context.Canvas.RedrawCurrentPage(Canvas.ActualWidth, Canvas.ActualHeight, true);
            }
        }

        protected override void CleanupRaw()
        {
            base.CleanupRaw();

            // The values are read before Context.Cleanup runs, while the view model still holds
            // them.
            DoExtraUnloadedWork(Context.ReplayProgress.CurrentProgress, Context.LessonStatus.NightMode, ReplaySpeed.CurrentSpeed);
            // This removes the constructor's subscription, so the view model no longer calls back
            // into this page.
            Context.Ballot.ShowOrHideBallotAnimation -= ShowOrHideBallotAnimation;
            Context.Cleanup();
        }

        private void ShowOrHideBallotAnimation(object sender, ToggleBallotCardAnimationEventArgs e)
        {
            BallotControl.ShowOrHideBallotAnimation(e.Show);
        }
    }
}
