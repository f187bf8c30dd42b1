/*
 * Hosts the replay screen for a small-class lesson. The constructor builds the view model and an
 * AppBoxMixin over the page's containers. On load, the page subscribes to Messenger traffic and
 * starts the replay. Room info, snapshot and page-state protos all end up in
 * AppBoxMixin.OnAppBoxState. A finished seek applies the simulated room's snapshot and restarts
 * the timer. The chat scroll handler keeps the list pinned to the bottom or pages older history
 * in, and cleanup hands progress, night mode and speed to the base class before the view model is
 * cleaned up.
 */
#region

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Helpers;
using GalaSoft.MvvmLight.Messaging;
using ProtoBuf;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.CommonProto;
using Tutor.Foundation.Proto.SmallProto;
using Tutor.Foundation.Service;
using Tutor.Foundation.Util;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.Logic.View;
using Tutor.Logic.ViewModel;
using Tutor.Student.MVVM.Control;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.MVVM.Mixin;
using Tutor.Student.MVVM.Model;
using Tutor.Student.MVVM.SubViewModel;
using Tutor.Student.MVVM.SubViewModel.ChatSubViewModel;
using Tutor.Student.MVVM.ViewModel;
using Tutor.Student.Replay;
using Tutor.UI.Control;
using Tutor.UI.Util;

#endregion

namespace Tutor.Student.MVVM.View {
    public sealed partial class ZhongSmallReplayPage : ReplayPageBase, ISmallReplayPage {
        /// <summary>
        /// Remembers the chat list's scroll position under the fixed key -1, so it can be restored
        /// after the chat area is resized.
        /// </summary>
        private readonly VerticalOffsetContainer _offsetContainer = new VerticalOffsetContainer();

        public ZhongSmallReplayPage(EpisodeDetailVo episode, double progress = 0, long initialNpt = 0)
            : base(episode) {
            // InitializeComponent must run before the lines below, because PdfContentContainer and
            // AppBoxContainer are XAML-named elements that only exist after it.
            DataContext = Context = LiveViewModelLocator.CreateZhongSmallReplayPageViewModel(episode, this);
            InitializeComponent();
            Context.Chat.HistoryMessageCompleteHandler = new WeakAction(OnHistoryMessageComplete);
            // A progress equal to 1 (within double.Epsilon) counts as a finished replay and is
            // reset to 0, so 1.0 starts over and 0.4 resumes at 0.4.
            Context.InitialProgress = Math.Abs(progress - 1) < double.Epsilon ? 0 : progress;
            Context.InitialNpt = initialNpt;
            Context.ReplayMark.PdfContainer = PdfContentContainer;
            AppBoxMixin = new AppBoxMixin(Context.PdfContent.WebAppAgent) {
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

        /// <summary>
        /// Hides the base Context with the concrete view model type, so members such as
        /// ReplayProgress, Chat and Mic are reachable without casts.
        /// </summary>
        public new ZhongSmallReplayPageViewModel Context { get; set; }

        /// <summary>
        /// These overrides hand the base replay page the matching XAML elements of this layout.
        /// </summary>
        protected override Page ReplayPageRoot {
            get { return RoomPageRoot; }
        }

        protected override Grid ToastContainer {
            get { return ToastContainerGrid; }
        }

        protected override Grid LoadingContainer {
            get { return FullPageContainer; }
        }

        protected override MarkInfoControl MarkInfoControl {
            get { return MarkInfoTip; }
        }

        protected override ReplaySlider ReplaySlider {
            get { return SmallReplayProgressControl.ReplaySlider; }
        }

        protected override ReplaySpeedControl ReplaySpeed {
            get { return SmallReplaySpeed; }
        }

        protected override VolumeControl Volume {
            get { return VolumeControl; }
        }

        private void PageLoaded(object sender, RoutedEventArgs e) {
            OnPageLoadedBase();
            // When initialisation completes, the loading page is hidden and the playback bar
            // shown.
            LiveInitIndicator.Init(this, LoadingState, () => {
                LoadingPage.Visibility = Visibility.Hidden;
                BottomBarArea.Visibility = Visibility.Visible;
            }, LiveInitPhaseType.LiveReplay);
            // Handlers are registered with this page as recipient.
            Messenger.Default.Register<ProtoMessage>(this, OnProtoMessage);
            Messenger.Default.Register<EngineErrorMessage>(this, OnEngineError);
            Messenger.Default.Register<PlayWindowStateChangedMessage>(this, OnWindowStateChanged);
            Messenger.Default.Register<ScrollMessage>(this, OnScorllMessage);
            Messenger.Default.Register<ReplayPlayerMessage>(this, OnReplayPlayerMessage);
			// The speed index is set before StartReplay, so playback starts at that speed.
			ReplaySpeed.CurSpeedIndex = 1;
			Context.StartReplay();
			Context.Speaking.ShowSpeakingCardAction = ShowSpeakingCard;
			SpeakingCard.HideWhenNotShowed(Context.Speaking);
		}

        /// <summary>
        /// Destroys the player when the page leaves the tree, independently of the later
        /// CleanupRaw.
        /// </summary>
        private void PageUnloaded(object sender, RoutedEventArgs e) {
            OnPageUnloadedBase();
            Context.ReplayProgress.DestroyPlayer();
        }

        /// <summary>
        /// Message types other than the three handled here are ignored.
        /// </summary>
        private void OnReplayPlayerMessage(ReplayPlayerMessage message) {
            switch (message.MessageType) {
                case ReplayPlayerMessageType.InitializeFinished:
                    OnReplayPlayerInitialized();
                    break;
                case ReplayPlayerMessageType.SeekStarted:
                    OnSeekStarted();
                    break;
                case ReplayPlayerMessageType.SeekFinished:
                    // The cast requires the seek's SimulateRoom to be a SmallReplaySimulateRoom;
                    // any other type throws InvalidCastException.
                    OnSeekFinished((SmallReplaySimulateRoom) message.SimulateRoom);
                    break;
            }
        }

        private void OnProtoMessage(ProtoMessage message) {
            IExtensible proto = message.ProtoTuple.Proto;
            switch (message.CommandType) {
                case CommandType.SmallRoomInfo:
                    OnRoomInfo((RoomInfoProto) proto);
                    break;

				// The reward is added inside UIHelper.RunInUIThread, which keeps the AwardControl
				// list change on the UI thread.
				case CommandType.SmallGiveReward:
					UIHelper.RunInUIThread(() => {
						AwardControl.AwardList.Add((GiveRewardProto)proto);
					});
					break;

				case CommandType.SmallPageState:
                    // A page-state proto carries an app box state and takes the same path as a
                    // direct AppBoxState command.
                    OnAppBoxState(((PageStateProto) proto).AppBoxState);
                    break;

                case CommandType.SmallRoomSnapshot:
                    OnRoomSnapshot((RoomSnapshotProto) proto);
                    break;

				case CommandType.AppBoxState:
					OnAppBoxState((AppBoxStateProto)proto);
					break;
			}
        }

        private void OnWindowStateChanged(PlayWindowStateChangedMessage state) {
            Context.IsMaximized = state.State == WindowState.Maximized;
        }

        private void OnScorllMessage(ScrollMessage message) {
            OnChatScrollAction(message.UserId);
        }

        private void OnSeekFinished(SmallReplaySimulateRoom smallReplaySimulateRoom) {
            UpdateRoomSnapshot(smallReplaySimulateRoom.ResultRoomSnapShot());
            StartTimer();
        }

        /// <summary>
        /// Only snapshots flagged Reset replace the room state; incremental snapshots are ignored
        /// here.
        /// </summary>
        private void OnRoomSnapshot(RoomSnapshotProto proto) {
            if (proto.Reset) {
                UpdateRoomSnapshot(proto);
            }
        }

        private void OnAppBoxState(AppBoxStateProto proto) {
            AppBoxMixin.OnAppBoxState(proto, false);
        }

        private void UpdateRoomSnapshot(RoomSnapshotProto roomSnapshot) {
            OnRoomInfo(roomSnapshot.RoomInfo);
        }

        private void OnRoomInfo(RoomInfoProto proto) {
            // A missing PageState passes null on to the mixin rather than skipping the call.
            OnAppBoxState(proto.PageState?.AppBoxState);
		}

		/// <summary>
		/// The keynote area is resized first, then the current page is redrawn at the canvas's
		/// actual size.
		/// </summary>
		private void OnCanvasSizeChanged(object sender, SizeChangedEventArgs e) {
            Context.PdfContent.InitKeynoteAreaSize(e.NewSize.Width, e.NewSize.Height);
            Context.Canvas.RedrawCurrentPage(Canvas.ActualWidth, Canvas.ActualHeight);
        }

        private void ToggleStudentVideoCardButton_OnClick(object sender, RoutedEventArgs e) {
            // IsChecked.Value throws if the toggle is ever in the indeterminate state. Checked
            // means the user hides the mic area, so UserShowMic is the inverse.
            bool userHide = ToggleStudentVideoCardButton.IsChecked.Value;
            Context.Mic.UserShowMic = !userHide;
            Context.Mic.ToggleMicArea(userHide);

        }

        private void OnChatAreaManipulationBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e) {
            // Marking the event handled stops the window's boundary-feedback shift when a touch
            // pan reaches the end of the chat list.
            e.Handled = true;
        }

        private void OnChatMessageScrollViewerScrollChanged(object sender, ScrollChangedEventArgs e) {
            ChatSubViewModelBase chatViewModel = Context.Chat;
            ScrollChangedEventArgs scrollViewArgs = e;
            var scrollViewer = sender as ScrollViewer;
            if (scrollViewArgs == null || scrollViewer == null) {
                return;
            }
            // True once content is taller than the viewport, e.g. extent 900 against viewport 400.
            chatViewModel.MessageMoreThanOnePage = scrollViewer.ExtentHeight > scrollViewer.ViewportHeight;
            if (scrollViewArgs.ScrollViewSizeChanged()) {
                //聊天栏大小变化始终保持底部
                if (!chatViewModel.ResumeIfNeeded()) {
                    //恢复之前位置会导致弹出翻页动画
                    var offset = _offsetContainer.GetOffset(-1, scrollViewArgs.ViewportHeight,
                        scrollViewArgs.ExtentHeight, false);
                    // On a resize the saved offset for key -1 is read back and applied.
                    scrollViewer.ScrollToVerticalOffset(offset);
                    // The bottom test allows 0.0001 of rounding or overscroll: extent 1000, offset
                    // 600 and viewport 400 gives 0, so the list counts as at the bottom.
                    bool isInBottom = Math.Abs(scrollViewArgs.ExtentHeight - offset - scrollViewArgs.ViewportHeight) <
                                      0.0001
                                      || scrollViewArgs.ExtentHeight < offset + scrollViewArgs.ViewportHeight;
                    chatViewModel.IsChatListViewInBottom = isInBottom;
                }
            } else {
                // Every ordinary scroll stores the position, so a later resize can restore it.
                _offsetContainer.SaveOffset(-1, scrollViewArgs.VerticalOffset,
                    scrollViewArgs.ViewportHeight, scrollViewArgs.ExtentHeight);
                if (Math.Abs(scrollViewArgs.ExtentHeight - scrollViewArgs.VerticalOffset -
                             scrollViewArgs.ViewportHeight) < 0.0001
                    || scrollViewArgs.ExtentHeight < scrollViewArgs.VerticalOffset + scrollViewArgs.ViewportHeight) {
                    //滚动到底部，滚动导致，收纳其他消息
                    if (chatViewModel.Messages.RequestNextPage()) {
                        return;
                    }
                    // At the true bottom, the new-message hint is cleared and incoming messages
                    // are appended live again.
                    chatViewModel.HasNewMessageToScroll = false;
                    chatViewModel.IsChatListViewInBottom = true;
                    chatViewModel.Messages.CanAddToCollection = true;
                } else {
                    // Away from the bottom, new messages are held back from the visible collection
                    // so the list does not jump.
                    chatViewModel.Messages.CanAddToCollection = false;
                    chatViewModel.IsChatListViewInBottom = false;
                    //滚动到顶部，打开更早历史消息
                    if (scrollViewArgs.VerticalOffset < 50) {
                        if (scrollViewArgs.ScrollViewExtentHeightChanged()) {
                            //当前位置处于滚动区顶部，并且有历史消息添加
                            int messagesOfChannels = chatViewModel.Messages.Count;
                            int addItems = chatViewModel.Messages.PrePageChatItemCount;
                            // The view is pushed down by the added items' share of the extent,
                            // plus 50 so it is no longer within the top threshold. For example,
                            // extent 2000 with 5 of 20 messages new gives 2000*5/20+50 = 550.
                            scrollViewer.ScrollToVerticalOffset(scrollViewer.ExtentHeight*addItems/messagesOfChannels +
                                                                50);
                        } else {
                            //当前位置处于滚动区顶部，并且没有历史消息添加
                            if (!chatViewModel.Messages.RequestPrePage()) {
                                chatViewModel.CheckNoMoreHistoryMessages();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Follows new messages when the list is at the bottom; otherwise it only raises a flag for
        /// the new-message hint.
        /// </summary>
        private void OnChatScrollAction(int userId) {
            ChatSubViewModelBase studentChatViewModel = Context.Chat;
            var scrollViewer = FindName("StudentChatMessagesScrollViewer") as ScrollViewer;
            if (scrollViewer == null) {
                // When the viewer cannot be found, the plain HasNewMessage flag is set.
                studentChatViewModel.HasNewMessage = true;
                return;
            }
            if (studentChatViewModel.IsChatListViewInBottom) {
                scrollViewer.ScrollToBottom();
                return;
            }
            studentChatViewModel.HasNewMessageToScroll = true;
        }

        protected override void CleanupRaw() {
            base.CleanupRaw();
            // Progress, night mode and speed are read and handed on before Context.Cleanup runs on
            // the view model they come from.
            DoExtraUnloadedWork(Context.ReplayProgress.CurrentProgress, Context.LessonStatus.NightMode,
                ReplaySpeed.CurrentSpeed);
            Context.Cleanup();
        }

        private void OnHistoryMessageComplete() {
            UIHelper.RunInUIThread(() => {
                // The scroll is queued at ContextIdle, which runs after pending layout work, so
                // ScrollToBottom sees the extent including the loaded history.
                StudentChatMessagesScrollViewer?.Dispatcher.Invoke(new Action(() => { StudentChatMessagesScrollViewer?.ScrollToBottom(); }),
                    DispatcherPriority.ContextIdle);
            });
        }

        protected override void Reconnect() {
            base.Reconnect();
            // The base reconnect runs first, then the view model's own reconnect.
            Context.Reconnect();
        }

        private void ShowSpeakingCard() {
            UIHelper.RunInUIThread(() => {
                // The animation is started inside UIHelper.RunInUIThread, keeping this call on the
                // UI thread.
                SpeakingCard.ShowSpeakingCardAnimation();
            });
        }

        private void AppboxControl_OnRetryButonCLick() {
            // The app box control's retry button downloads the web app again through the mixin.
            AppBoxMixin.DownloadWebApp();
        }
    }
}
