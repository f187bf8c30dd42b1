/*
 * Code-behind for a small-class lesson replay page. The constructor builds the view model through
 * the locator and wires the chat-history callback, the starting position and an AppBoxMixin that
 * has the page as its loading, toast and message-box service. On load the page registers with the
 * MVVM Light messenger and starts the replay. Room-info, snapshot, page-state and app-box proto
 * messages all end up in AppBoxMixin.OnAppBoxState, and a finished seek replays the simulated
 * room's snapshot the same way. The chat scroll handler tracks saved offsets, history paging and
 * the bottom and new-message flags that OnChatScrollAction reads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Helpers;
using GalaSoft.MvvmLight.Messaging;
using System.Windows.Input;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.CommonProto;
using Tutor.Foundation.Proto.SmallProto;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;
using Tutor.Student.MVVM.Control;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.MVVM.Mixin;
using Tutor.Student.MVVM.Model;
using Tutor.Student.MVVM.SubViewModel.ChatSubViewModel;
using Tutor.Student.MVVM.ViewModel;
using Tutor.UI.Control;
using Tutor.UI.Util;

namespace Tutor.Student.MVVM.View
{
    /// <summary>
    /// XiaoSmallReplayPage.xaml 的交互逻辑
    /// </summary>
    public sealed partial class XiaoSmallReplayPage : ISmallReplayPage
    {
        public XiaoSmallReplayPage(EpisodeDetailVo episode, double progress = 0, long initialNpt = 0)
            : base(episode)
        {
            // The view model is created first because every line below reads Context.
            // InitializeComponent comes next so that the named XAML elements PdfContentContainer
            // and AppBoxContainer exist before they are handed on.
            DataContext = Context = LiveViewModelLocator.CreateXiaoSmallReplayPageViewModel(episode, this);
            InitializeComponent();

            // MVVM Light's WeakAction holds the page only weakly, so the chat view model's
            // callback does not keep the page alive.
            Context.Chat.HistoryMessageCompleteHandler = new WeakAction(OnHistoryMessageComplete);

            // A progress equal to 1 (within double.Epsilon) becomes 0, so a replay saved at its
            // end starts again from the beginning. For example 1.0 gives 0, while 0.4 stays 0.4.
            Context.InitialProgress = Math.Abs(progress - 1) < double.Epsilon ? 0 : progress;
            Context.InitialNpt = initialNpt;
            Context.ReplayMark.PdfContainer = PdfContentContainer;
            // IsReplay is true, and this page serves as the loading, toast and message-box service
            // for the mixin.
            AppBoxMixin = new AppBoxMixin(Context.PdfContent.WebAppAgent)
            {
                PdfContent = Context.PdfContent,
                Canvas = Context.Canvas,
                LessonStatus = Context.LessonStatus,
                AppBoxContainer = AppBoxContainer,
                SmallDataModel = Context.DataModel,
                LoadingService = this,
                ToastService = this,
                MessageBoxService = this,
                IsReplay = true
            };
        }

        protected override Page ReplayPageRoot
        {
            get { return RoomPageRoot; }
        }

        protected override Grid ToastContainer
        {
            get { return ToastContainerGrid; }
        }

        /// <summary>
        /// Hides the base Context with the concrete replay view model type.
        /// </summary>
        new public XiaoSmallReplayPageViewModel Context { get; set; }

        /// <summary>
        /// Keeps the chat list's scroll offset under the key -1, so the position can be restored
        /// when the viewer is resized.
        /// </summary>
        private readonly VerticalOffsetContainer _offsetContainer = new VerticalOffsetContainer();

        private void PageLoaded(object sender, RoutedEventArgs e)
        {
            OnPageLoadedBase();
            // The callback hides the loading page and shows the bottom bar once the replay-phase
            // initialization finishes.
            LiveInitIndicator.Init(this, LoadingState, () =>
            {
                LoadingPage.Visibility = Visibility.Collapsed; // 初始化才会显示此图标, 底栏布局保持一致
                BottomBarArea.Visibility = Visibility.Visible;
            }, LiveInitPhaseType.LiveReplay);

            // Registrations are made on load, so messages sent before the page loads are not seen
            // here.
            Messenger.Default.Register<ProtoMessage>(this, OnProtoMessage);
            Messenger.Default.Register<EngineErrorMessage>(this, OnEngineError);
            Messenger.Default.Register<PlayWindowStateChangedMessage>(this, OnWindowStateChanged);
            Messenger.Default.Register<ScrollMessage>(this, OnScorllMessage);
            Messenger.Default.Register<ReplayPlayerMessage>(this, OnReplayPlayerMessage);

            // Selects speed index 1 before StartReplay, so playback begins at that speed.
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
            switch (message.MessageType)
            {
                case ReplayPlayerMessageType.InitializeFinished:
                    OnReplayPlayerInitialized();
                    break;
                case ReplayPlayerMessageType.SeekStarted:
                    OnSeekStarted();
                    break;
                case ReplayPlayerMessageType.SeekFinished:
                    OnSeekFinished(message.SimulateRoom as SmallReplaySimulateRoom);
                    break;
            }
        }

        private void OnProtoMessage(ProtoMessage message)
        {
            var proto = message.ProtoTuple.Proto;
            switch (message.CommandType)
            {
                // Room info, page state, snapshots and app-box state are all reduced to an
                // AppBoxStateProto for the mixin.
                case CommandType.SmallRoomInfo:
                    OnRoomInfo(proto as RoomInfoProto);
                    break;
                case CommandType.SmallGiveReward:
                    // Goes through the UI thread because AwardList is a UI-bound collection and
                    // the message may arrive on another thread.
                    UIHelper.RunInUIThread(() => AwardControl.AwardList.Add(proto as GiveRewardProto));
                    break;
                case CommandType.SmallPageState:
                    OnAppBoxState((proto as PageStateProto).AppBoxState);
                    break;
                case CommandType.SmallRoomSnapshot:
                    OnRoomSnapshot(proto as RoomSnapshotProto);
                    break;
                case CommandType.AppBoxState:
                    OnAppBoxState(proto as AppBoxStateProto);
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
            // After a seek, the simulated room yields the snapshot for the new position, which is
            // applied before the timer restarts.
            UpdateRoomSnapshot(smallReplaySimulateRoom.ResultRoomSnapShot());
            StartTimer();
        }

        private void OnRoomSnapshot(RoomSnapshotProto proto)
        {
            // Only reset snapshots change the app-box state; other snapshots are ignored.
            if (proto.Reset)
            {
                UpdateRoomSnapshot(proto);
            }
        }

        private void OnAppBoxState(AppBoxStateProto proto)
        {
            AppBoxMixin.OnAppBoxState(proto, false);          
        }

        private void UpdateRoomSnapshot(RoomSnapshotProto roomSnapshot)
        {
            OnRoomInfo(roomSnapshot.RoomInfo);
        }

        private void OnRoomInfo(RoomInfoProto proto)
        {
            // If PageState is null, the mixin receives a null state.
            OnAppBoxState(proto.PageState?.AppBoxState);
        }

        private void OnCanvasSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The keynote area is resized to the new size first, and then the current page is
            // redrawn at the canvas's actual size.
            Context.PdfContent.InitKeynoteAreaSize(e.NewSize.Width, e.NewSize.Height);
            Context.Canvas.RedrawCurrentPage(Canvas.ActualWidth, Canvas.ActualHeight);
        }

        private void ToggleStudentVideoCardButton_OnClick(object sender, RoutedEventArgs e)
        {
            // UserShowMic is set to the opposite of the button's checked state, while
            // ToggleMicArea receives the checked state itself.
            var isMicAreaShown = ToggleStudentVideoCardButton.IsChecked.Value;
            Context.Mic.UserShowMic = !isMicAreaShown;
            Context.Mic.ToggleMicArea(isMicAreaShown);
        }

        private void OnChatAreaManipulationBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e)
        {
            // Marking the feedback handled stops WPF from moving the window when touch panning
            // reaches the chat list's edge.
            e.Handled = true;
        }

        private void OnChatMessageScrollViewerScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            var chat = Context.Chat;
            if (e == null) return;
            var scrollViewer = sender as ScrollViewer;
            if (scrollViewer == null) return;
            // True when the content is taller than the visible area.
            chat.MessageMoreThanOnePage = scrollViewer.ExtentHeight > scrollViewer.ViewportHeight;
            // On a resize, the saved offset is restored unless the chat resumes on its own. The
            // bottom flag is then recomputed for the restored offset.
            if (e.ScrollViewSizeChanged())
            {
                if (!chat.ResumeIfNeeded())
                {
                    var offset = _offsetContainer.GetOffset(-1, e.ViewportHeight, e.ExtentHeight);
                    scrollViewer.ScrollToVerticalOffset(offset);
                    // Counts as bottom when extent − offset − viewport is within 0.0001, or the
                    // content ends above the viewport's bottom. For example, extent 1000, viewport
                    // 400 and offset 600 gives 0, so the list is at the bottom.
                    var isNewBottom = Math.Abs(e.ExtentHeight - offset - e.ViewportHeight) < 0.0001 || e.ExtentHeight < (offset + e.ViewportHeight);
                    chat.IsChatListViewInBottom = isNewBottom;
                }
            }
            else
            {
                // A user scroll saves the offset, so a later resize can restore it.
                _offsetContainer.SaveOffset(-1, e.VerticalOffset, e.ViewportHeight, e.ExtentHeight);
                if (Math.Abs(e.ExtentHeight - e.VerticalOffset - e.ViewportHeight) < 0.0001 || e.ExtentHeight < (e.VerticalOffset + e.ViewportHeight))
                {
                    // At the bottom, the next page is requested first. If a request was made, the
                    // flags stay as they are until it completes.
                    if (chat.Messages.RequestNextPage())
                    {
                        return;
                    }
                    chat.HasNewMessageToScroll = false;
                    chat.IsChatListViewInBottom = true;
                    chat.Messages.CanAddToCollection = true;
                }
                else
                {
                    // Away from the bottom, new messages are kept out of the visible collection so
                    // the list does not jump.
                    chat.Messages.CanAddToCollection = false;
                    chat.IsChatListViewInBottom = false;


                    // Within 50 pixels of the top, older history is loaded or the position is
                    // adjusted.
                    if (e.VerticalOffset < 50)
                    {
                        if (e.ScrollViewExtentHeightChanged())
                        {
                            int allMsgCount = chat.Messages.Count;
                            int prePageItemCount = chat.Messages.PrePageChatItemCount;
                            // Once prepended history has grown the extent, the view jumps past the
                            // inserted items. For example, extent 2000 with 20 of 100 messages
                            // prepended gives 2000*20/100+50 = 450.
                            scrollViewer.ScrollToVerticalOffset(scrollViewer.ExtentHeight * (prePageItemCount) / allMsgCount + 50);
                        }
                        else
                        {
                            if (!chat.Messages.RequestPrePage())
                            {
                                // When no previous page can be requested, the chat view model
                                // checks whether history is exhausted.
                                chat.CheckNoMoreHistoryMessages();
                            }
                        }
                    }
                }
            }
        }

        private void OnChatScrollAction(int userId)
        {
            var chat = Context.Chat;
            // If the viewer cannot be found, only the new-message flag is set.
            var scrollViewer = FindName("StudentChatMessagesScrollViewer") as ScrollViewer;
            if (scrollViewer == null)
            {
                chat.HasNewMessage = true;
                return;
            }
            // At the bottom the list follows new messages; otherwise the flag tells the view model
            // there is a message to scroll to.
            if (chat.IsChatListViewInBottom)
            {
                scrollViewer.ScrollToBottom();
            }
            else
            {
                chat.HasNewMessageToScroll = true;
            }
        }

        protected override void CleanupRaw()
        {
            base.CleanupRaw();

            // Progress, night mode and speed are passed to DoExtraUnloadedWork before the view
            // model is cleaned up.
            DoExtraUnloadedWork(Context.ReplayProgress.CurrentProgress, Context.LessonStatus.NightMode, ReplaySpeed.CurrentSpeed);
            Context.Cleanup();
        }

        protected override MarkInfoControl MarkInfoControl
        {
            get { return MarkInfoTip; }
        }

        protected override ReplaySlider ReplaySlider
        {
            get { return SmallReplayProgressControl.ReplaySlider; }
        }

        protected override ReplaySpeedControl ReplaySpeed
        {
            get { return SmallReplaySpeed; }
        }

        protected override VolumeControl Volume
        {
            get { return VolumeControl; }
        }

        protected override Grid LoadingContainer
        {
            get { return FullPageContainer; }
        }

        #region History Messages
        ///////////////////////////////////////////////

        private void OnHistoryMessageComplete()
        {
            UIHelper.RunInUIThread(() =>
            {
                // ContextIdle priority runs after pending layout and render work, so the scroll to
                // bottom uses the extent that already includes the loaded history.
                StudentChatMessagesScrollViewer?.Dispatcher.Invoke(new Action(() => { StudentChatMessagesScrollViewer?.ScrollToBottom(); }), System.Windows.Threading.DispatcherPriority.ContextIdle);
            });
        }
        ///////////////////////////////////////////////
        #endregion

        protected override void Reconnect()
        {
            base.Reconnect();

            // The base reconnect runs before the view model reconnects.
            Context.Reconnect();
        }

        private void AppboxControl_OnRetryButonCLick()
        {
            // Retry starts the web app download again through the mixin.
            AppBoxMixin.DownloadWebApp();
        }
    }
}
