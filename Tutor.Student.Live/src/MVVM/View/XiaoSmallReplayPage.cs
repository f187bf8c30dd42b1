/*
 * Code-behind for a replay page that plays a recorded small-group lesson. The constructor builds
 * the view model and hands it the chat-history callback, the start position and the slide
 * container. On load, the page registers Messenger handlers and then starts the replay. Enter-room
 * and reset-snapshot protos, and the simulated room at the end of a seek, all go through the same
 * room-info path. Rewards are added on the UI thread. The chat scroll handler tracks whether the
 * list is at the bottom and pages history in and out, and cleanup saves progress, night mode and
 * speed before the view model is cleaned up.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using GalaSoft.MvvmLight.Messaging;
using Tutor.Logic.Live;
using Tutor.Logic.ViewModel;
using Tutor.Student.MVVM.Control;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.MVVM.Model;
using Tutor.Student.MVVM.SubViewModel.ChatSubViewModel;
using Tutor.Student.MVVM.ViewModel;
using Tutor.UI.Behavior;
using Tutor.UI.Util;
using Binding = System.Windows.Data.Binding;
using Button = System.Windows.Controls.Button;
using Image = System.Windows.Controls.Image;
using IServiceProvider = System.IServiceProvider;
using Label = System.Windows.Controls.Label;
using Point = System.Windows.Point;
using ScrollChangedEventArgs = System.Windows.Controls.ScrollChangedEventArgs;
using ToolTip = System.Windows.Controls.ToolTip;
using Tutor.Foundation.Json;
using Tutor.Logic.Message;
using Tutor.Student.MVVM.View;
using Tutor.UI.Control;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.SmallProto;
using Tutor.Logic.View;

namespace Tutor.Student.MVVM.View
{
    /// <summary>
    /// XiaoSmallReplayPage.xaml 的交互逻辑
    /// </summary>
    public sealed partial class XiaoSmallReplayPage : ISmallReplayPage
    {
        /// <summary>
        /// Keeps the chat list's last vertical offset under key -1, saved on ordinary scrolls and
        /// read back when the viewport size changes.
        /// </summary>
        private readonly VerticalOffsetContainer _offsetContainer = new VerticalOffsetContainer();

        public XiaoSmallReplayPage(EpisodeDetailVo episode, double progress = 0, long initialNpt = 0)
            : base(episode)
        {
            // Context must exist before the next lines, which read Context.Chat and set start
            // values on it.
            DataContext = Context = LiveViewModelLocator.CreateXiaoSmallReplayPageViewModel(episode, this);
            InitializeComponent();
            // A WeakAction holds its target weakly, so the chat view model does not keep this page
            // alive.
            Context.Chat.HistoryMessageCompleteHandler = new GalaSoft.MvvmLight.Helpers.WeakAction(OnHistoryMessageComplete);
            // A progress within double.Epsilon of 1 becomes 0, so 1.0 starts from the beginning
            // while 0.4 stays 0.4.
            Context.InitialProgress = Math.Abs(progress - 1) < double.Epsilon ? 0 : progress;
            Context.InitialNpt = initialNpt;
            // PdfContentContainer is a XAML element, so this assignment must follow
            // InitializeComponent.
            Context.ReplayMark.PdfContainer = PdfContentContainer;
        }

        public XiaoSmallReplayPageViewModel Context { get; set; }

        /// <summary>
        /// These overrides hand the base page the named XAML elements it works on.
        /// </summary>
        protected override Page ReplayPageRoot => RoomPageRoot;
        protected override Grid ToastContainer => ToastContainerGrid;
        protected override Grid LoadingContainer => FullPageContainer;
        protected override MarkInfoControl MarkInfoControl => MarkInfoTip;
        protected override ReplaySlider ReplaySlider => SmallReplayProgressControl.ReplaySlider;
        protected override ReplaySpeedControl ReplaySpeed => SmallReplaySpeed;
        protected override VolumeControl Volume => VolumeControl;

        private void PageLoaded(object sender, RoutedEventArgs e)
        {
            Context.ShowReplayNoCoinsAlertIfNeeded();
            OnPageLoadedBase();

            // The callback collapses the loading page and shows the bottom bar, which the XAML
            // starts as collapsed.
            LiveInitIndicator.Init(this, LoadingState, () =>
            {
                LoadingPage.Visibility = Visibility.Collapsed;
                BottomBarArea.Visibility = Visibility.Visible;
            }, LiveInitPhaseType.LoadingImage);

            // The handlers are registered before StartReplay, so messages raised while the replay
            // starts already reach them.
            Messenger.Default.Register<ProtoMessage>(this, OnProtoMessage);
            Messenger.Default.Register<EngineErrorMessage>(this, OnEngineError);
            Messenger.Default.Register<PlayWindowStateChangedMessage>(this, OnWindowStateChanged);
            Messenger.Default.Register<ScrollMessage>(this, OnScorllMessage);
            Messenger.Default.Register<ReplayPlayerMessage>(this, OnReplayPlayerMessage);
            // The speed control's index is set before the replay starts.
            ReplaySpeed.CurSpeedIndex = 1;
            Context.StartReplay();
        }

        private void PageUnloaded(object sender, RoutedEventArgs e)
        {
            OnPageUnloadedBase();
            // The player is destroyed after the base unload work has run.
            Context.ReplayProgress.DestroyPlayer();
        }

        private void OnReplayPlayerMessage(ReplayPlayerMessage message)
        {
            // Any other message type is ignored.
            switch (message.MessageType)
            {
                case ReplayPlayerMessageType.Initialized:
                    OnReplayPlayerInitialized();
                    break;
                case ReplayPlayerMessageType.SeekStart:
                    OnSeekStarted();
                    break;
                case ReplayPlayerMessageType.SeekFinish:
                    // The cast throws InvalidCastException if SimulateRoom is not a
                    // SmallReplaySimulateRoom.
                    OnSeekFinished((SmallReplaySimulateRoom)message.SimulateRoom);
                    break;
            }
        }

        private void OnProtoMessage(ProtoMessage message)
        {
            var proto = message.ProtoTuple.Proto;
            switch (message.CommandType)
            {
                case CommandType.ASK_ENTER_ROOM_SUCCESS: //加入房间
                    OnRoomInfo((RoomInfoProto)proto);
                    break;
                case CommandType.ASK_ACCEPT_REWARD:
                    // The award list is changed only on the UI thread, whichever thread sent the
                    // message.
                    UIHelper.RunInUIThread(() =>
                    {
                        AwardControl.AwardList.Add((GiveRewardProto)proto);
                    });
                    break;
                case CommandType.ASK_ROOM_SNAPSHOT:
                    OnRoomSnapshot((RoomSnapshotProto)proto);
                    break;
            }
        }

        private void OnWindowStateChanged(PlayWindowStateChangedMessage state)
        {
            Context.IsMaximized = state.State == WindowState.Maximized;
        }

        private void OnScorllMessage(ScrollMessage message)
        {
            OnChatScrollAction(message.UserId);
        }

        private void OnSeekFinished(SmallReplaySimulateRoom smallReplaySimulateRoom)
        {
            // The room state reached by a seek goes through the same path as a reset snapshot.
            UpdateRoomSnapshot(smallReplaySimulateRoom.ResultRoomSnapShot());
        }

        private void OnRoomSnapshot(RoomSnapshotProto proto)
        {
            // Only snapshots with Reset set are applied; the others are dropped.
            if (proto.Reset)
            {
                UpdateRoomSnapshot(proto);
            }
        }

        private void UpdateRoomSnapshot(RoomSnapshotProto roomSnapshot)
        {
            OnRoomInfo(roomSnapshot.RoomInfo);
        }

        private void OnRoomInfo(RoomInfoProto proto)
        {
        }

        private void PdfOnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The keynote area is sized to the new size of the slide image.
            Context.PdfContent.InitKeynoteAreaSize(e.NewSize.Width, e.NewSize.Height);
        }

        private void OnCanvasSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Canvas and RealtimeCanvas share this handler, and both redraw from Canvas's size.
            // Changes under one unit are ignored: 800 to 800.4 does not redraw, but 800 to 801
            // does.
            if (Math.Abs(e.NewSize.Width - e.PreviousSize.Width) >= 1 || Math.Abs(e.NewSize.Height - e.PreviousSize.Height) >= 1)
            {
                Context.Canvas.RedrawCurrentPage(Canvas.ActualWidth, Canvas.ActualHeight);
            }
        }

        private void ToggleStudentVideoCardButton_OnClick(object sender, RoutedEventArgs e)
        {
            // 关注小班视频区,切换按钮状态
            var isStudentVideoAreaShowing = ToggleStudentVideoCardButton.IsChecked.Value;
            // UserShowMic takes the opposite of the button's checked state, while ToggleMicArea
            // gets the state itself.
            Context.Mic.UserShowMic = !isStudentVideoAreaShowing;
            Context.Mic.ToggleMicArea(isStudentVideoAreaShowing);
        }

        private void OnChatAreaManipulationBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e)
        {
            // Marking the event handled stops WPF from moving the window when a touch scroll of
            // the chat reaches its edge.
            e.Handled = true;
        }

        private void OnChatMessageScrollViewerScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            var vm = Context.Chat;
            var args = e;
            var scrollViewer = sender as ScrollViewer;

            if (args == null || scrollViewer == null)
            {
                return;
            }

            // This flag is true when the content is taller than the visible area.
            vm.MessageMoreThanOnePage = (scrollViewer.ExtentHeight > scrollViewer.ViewportHeight);

            // A size change only restores the scroll position and recomputes the bottom flag.
            // Nothing is saved or paged in that case.
            if (ScrollChangedEventArgsExtension.ScrollViewSizeChanged(args)) // 可见区域大小改变，意味着有横竖屏切换
            {
                if (vm.ResumeIfNeeded() == false)
                {
                    var restorePoint = _offsetContainer.GetOffset(-1, args.ViewportHeight, args.ExtentHeight);
                    scrollViewer.ScrollToVerticalOffset(restorePoint);
                    // The list counts as at the bottom when offset plus viewport reaches the
                    // extent. For example, an extent of 1000, a viewport of 300 and an offset of
                    // 700 is at the bottom.
                    var reachBottom = Math.Abs(args.ExtentHeight - restorePoint - args.ViewportHeight) < 0.0001
                                      || args.ExtentHeight < restorePoint + args.ViewportHeight;
                    vm.IsChatListViewInBottom = reachBottom;
                }
                return;
            }

            // Every ordinary scroll updates the saved offset that a later size change restores.
            _offsetContainer.SaveOffset(-1, args.VerticalOffset, args.ViewportHeight, args.ExtentHeight);

            var hasReachBottom = Math.Abs(args.ExtentHeight - args.VerticalOffset - args.ViewportHeight) < 0.0001
                               || args.ExtentHeight < args.VerticalOffset + args.ViewportHeight;
            if (hasReachBottom)
            {
                // If another page was requested, the method returns without marking the list as at
                // the bottom.
                if (vm.Messages.RequestNextPage())
                {
                    return;
                }

                vm.HasNewMessageToScroll = false;
                vm.IsChatListViewInBottom = true;
                // New messages go into the collection only while the list is at the bottom, and
                // scrolling away turns this off.
                vm.Messages.CanAddToCollection = true;
                return;
            }

            vm.Messages.CanAddToCollection = false;
            vm.IsChatListViewInBottom = false;

            // 向上滚动

            if (args.VerticalOffset < 50)
            {
                // Near the top, a change in extent means older messages were inserted. The view
                // jumps by their share of the height: with an extent of 2000, 20 messages and 10
                // inserted, it goes to 2000*10/20 + 50 = 1050.
                if (ScrollChangedEventArgsExtension.ScrollViewExtentHeightChanged(e)) // 向上滚动后的插入消息事件
                {                                    //新加载的历史消息会包含原有的消息,所以检查ExtentHeight是否变化可以判断是否插入了新消息
                    var oldCount = vm.Messages.Count;
                    var insertCount = vm.Messages.PrePageChatItemCount;
                    scrollViewer.ScrollToVerticalOffset(scrollViewer.ExtentHeight*insertCount/oldCount + 50);
                }
                else //请求历史消息
                {                 //添加的历史消息大于每页条数后会对容器内的消息执行裁剪,会导致ExtentHeight变化.裁剪每页消息的一半.
                    // When no earlier page can be requested, the view model checks whether the
                    // history is used up.
                    if (vm.Messages.RequestPrePage() == false)
                    {
                        vm.CheckNoMoreHistoryMessages();
                    }
                }
            }
        }

        private void OnChatScrollAction(int userId)
        {
            var vm = Context.Chat;

            // Without the scroll viewer, the only thing done is to flag a new message.
            if (!(FindName("StudentChatMessagesScrollViewer") is ScrollViewer scrollViewer))
            {
                vm.HasNewMessage = true;
                return;
            }

            // The list follows a new message only if it is already at the bottom. Otherwise a
            // scroll-to-new hint is raised.
            if (vm.IsChatListViewInBottom)
            {
                scrollViewer.ScrollToBottom();
            }
            else
            {
                vm.HasNewMessageToScroll = true;
            }
        }

        protected override void CleanupRaw()
        {
            base.CleanupRaw();
            // Progress, night mode and speed are read from Context before Context.Cleanup runs.
            DoExtraUnloadedWork(Context.ReplayProgress.CurrentProgress, Context.LessonStatus.NightMode, ReplaySpeed.CurrentSpeed);
            Context.Cleanup();
        }

        /// <summary>
        /// 聊天记录已经加载完成
        /// </summary>
        private void OnHistoryMessageComplete()
        {
            UIHelper.RunInUIThread(() =>
            {
                // ContextIdle priority delays the scroll until the pending layout of the loaded
                // messages is done, so ScrollToBottom reaches the real end.
                StudentChatMessagesScrollViewer?.Dispatcher.Invoke(() =>
                    {
                        StudentChatMessagesScrollViewer?.ScrollToBottom();
                    }, System.Windows.Threading.DispatcherPriority.ContextIdle);
            });
        }

        protected override void Reconnect()
        {
            // The base page reconnects first, then the view model.
            base.Reconnect();
            Context.Reconnect();
        }
    }
}
