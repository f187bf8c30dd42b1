/*
 * WPF code-behind for a small-class live lesson page. It builds its view model through
 * LiveViewModelLocator and wires two app-box mixins to named XAML containers. Once loaded, it
 * subscribes to Messenger traffic and routes proto messages by command type to handlers that
 * update app boxes, show the stage bell, end the class, queue rewards or take focus off the chat
 * input. Chat scrolling keeps a saved offset and pages messages in both directions. After the
 * engine connects, a window hook watches for device changes and reports camera availability to the
 * server whenever it changes; CleanupRaw removes that hook and cleans up the view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using GalaSoft.MvvmLight.Messaging;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Json;
using Tutor.Foundation.NativeApi;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.CommonProto;
using Tutor.Foundation.Proto.SmallProto;
using Tutor.Foundation.Service;
using Tutor.Foundation.Util;
using Tutor.Logic.Frog;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.Logic.View;
using Tutor.Logic.ViewModel;
using Tutor.Student.MVVM.Control;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.MVVM.Mixin;
using Tutor.Student.MVVM.SubViewModel;
using Tutor.Student.MVVM.ViewModel;
using Tutor.UI.Control;
using Tutor.UI.Util;

namespace Tutor.Student.MVVM.View
{
    public sealed partial class XiaoSmallLivePage : LivePageBase, ISmallLivePage, ILivePage, ILegacyLivePage, ILegacyPlayPage,
        ILoadingService, IToastService, IMessageBoxService, ILiveLogicPage, ILogicPage, ICleanupable,
        IPlayPageCommonService, IVideoLoadingService, IAppboxLoadingService, ILoadH5Service, IDisposable
    {
        /// <summary>
        /// Set from the constructor; when true, the page removes the previous navigation back entry
        /// once loaded, so going back skips the page that opened this one.
        /// </summary>
        private bool _shouldRemoveBackEntry;
        /// <summary>
        /// Camera availability last sent to the server. It is null until the first send and again
        /// after Reconnect, and a bool never equals null, so the next device check always resends.
        /// </summary>
        private bool? _currentCameraAvailable;

        private XiaoSmallLivePageViewModel Context { get; }

        protected override Grid ToastContainer
        {
            get { return CenterTopToastContainer; }
        }

        protected override Grid LoadingContainer
        {
            get { return FullPageContainer; }
        }

        protected override VolumeControl Volume
        {
            get { return VolumeControl; }
        }

        protected override Grid DialogGrid
        {
            get { return DialogContainer; }
        }

        protected override bool NightMode
        {
            get { return Context.LessonStatus.NightMode; }
        }

        private HwndSource Source { get; set; }

        /// <summary>
        /// Stores the chat list's scroll position under key -1, so the offset can be restored when
        /// the scroll viewer is resized.
        /// </summary>
        private readonly VerticalOffsetContainer _offsetContainer = new VerticalOffsetContainer();

        public XiaoSmallLivePage(EpisodeDetailVo episode, TeamVo team = null, List<TeamVo> teams = null,
            AgendaItemVo[] pendingAgendaItems = null, bool shouldRemoveBackEntry = false, bool nightMode = false)
            : base(episode)
        {
            // The view model becomes the DataContext before InitializeComponent. Named elements
            // such as NightModeMask and the containers exist only after InitializeComponent, so
            // every step below must stay after it.
            DataContext = Context = LiveViewModelLocator.CreateXiaoSmallLivePageViewModel(episode, this);
            InitializeComponent();
            if (nightMode)
            {
                // NeedAnimation is false only while NightMode is set here and is then restored to
                // true, so later night-mode changes keep it enabled.
                NightModeMask.NeedAnimation = false;
                Context.LessonStatus.NightMode = true;
                NightModeMask.NeedAnimation = true;
            }
            Context.Reward.AwardAnimation = AwardAnimation;
            PendingAgendaItems = pendingAgendaItems;
            Team = team;
            Teams = teams;
            _shouldRemoveBackEntry = shouldRemoveBackEntry;
            Context.ReplayMark.PdfContainer = PdfContentContainer;
            // The mixin shares the view model's sub-models and uses this page as its loading,
            // toast, H5-loading and message-box service. Room info, AppBoxState and PageState
            // protos drive it through OnAppBoxState.
            AppBoxMixin = new AppBoxMixin(Context.PdfContent.WebAppAgent)
            {
                PdfContent = Context.PdfContent,
                Canvas = Context.Canvas,
                LessonStatus = Context.LessonStatus,
                Chat = Context.Chat,
                AppBoxContainer = AppBoxContainer,
                SmallDataModel = Context.DataModel,
                LoadingService = this,
                ToastService = this,
                LoadH5Service = this,
                MessageBoxService = this
            };
            // The H5 mixin only shares the web app agent and gets its own container;
            // H5AppboxControl_OnClose tears it down.
            H5AppBoxMixin = new H5AppBoxMixin(Context.PdfContent.WebAppAgent)
            {
                AppBoxContainer = H5AppBoxContainer
            };
        }

        private void OnPageUnLoaded(object sender, RoutedEventArgs e)
        {
            // Base unload handling runs before the extra unload work.
            OnPageUnloadedBase();
            DoExtraUnloadedWork();
        }

        private void OnPageLoaded(object sender, RoutedEventArgs e)
        {
            OnPageLoadedBase();
            // When initialisation reports completion, the loading page is collapsed and the bottom
            // bar is shown.
            LiveInitIndicator.Init(this, LoadingState, () =>
            {
                LoadingPage.Visibility = Visibility.Collapsed;
                BottomBarArea.Visibility = Visibility.Visible;
            }, LiveInitPhaseType.Live);
            Messenger.Default.Register<ProtoMessage>(this, OnProtoMessage, false);
            Messenger.Default.Register<EngineErrorMessage>(this, OnEngineError, false);
            Messenger.Default.Register<EngineMessage>(this, OnEngineMessage, false);
            Messenger.Default.Register<SubViewModel.ChatSubViewModel.ScrollMessage>(this, OnScorllMessage, false);
            Messenger.Default.Register<H5DialogMessage>(this, OnDialogMessage, false);
            // The handlers above are registered before content is requested, so proto messages
            // that follow from the request reach OnProtoMessage.
            Context.StartRequestServerContent();
            if (_shouldRemoveBackEntry)
            {
                NavigationService?.RemoveBackEntry();
            }
            // Both speaking sub-view-models reconnect through this page's Reconnect override. That
            // override also resets the view model and requests server content again.
            Context.XiaoSpeaking.ReconnectAction = Reconnect;
            Context.Speaking.ReconnectAction = Reconnect;
            Context.Speaking.ShowSpeakingCardAction = ShowSpeakingCard;
            SpeakingCard.HideWhenNotShowed(Context.Speaking);
        }

        private void ShowSpeakingCard()
        {
            // The speaking view model calls this through ShowSpeakingCardAction, so the card is
            // only touched on the UI thread. The hidden check keeps the animation from restarting
            // while the card is already visible.
            UIHelper.RunInUIThread(() =>
            {
                if (SpeakingCard.IsSpeakingCardHidden)
                {
                    SpeakingCard.ShowSpeakingCardAnimation();
                }
            });
        }

        private void OnScorllMessage(SubViewModel.ChatSubViewModel.ScrollMessage message)
        {
            OnChatScrollAction(message.UserId);
        }

        private void OnChatScrollAction(int userId)
        {
            ScrollChatListViewToBottomIfNeeded(userId);
        }

        /// <summary>
        /// The sender's own messages always scroll to the bottom. Other users' messages scroll only
        /// if the list already sits at the bottom; otherwise HasNewMessageToScroll is raised.
        /// Scrolls run after a 50 ms delay.
        /// </summary>
        private void ScrollChatListViewToBottomIfNeeded(int userId)
        {
            var chat = Context.Chat;
            // The scroll viewer is looked up by name, and the method quietly does nothing if it is
            // not found.
            var scrollViewer = FindName("StudentChatMessagesScrollViewer") as ScrollViewer;
            if (scrollViewer == null)
            {
                return;
            }
            if (userId == UserInfoService.User.Id)
            {
                UIHelper.RunInUIThreadDelay(TimeSpan.FromMilliseconds(50), scrollViewer.ScrollToBottom);
                return;
            }
            if (chat.IsChatListViewInBottom)
            {
                UIHelper.RunInUIThreadDelay(TimeSpan.FromMilliseconds(50), scrollViewer.ScrollToBottom);
                return;
            }
            chat.HasNewMessageToScroll = true;
        }

        protected override void OnEngineConnected()
        {
            base.OnEngineConnected();
            // Device reporting and the hook run on the UI thread, because
            // PresentationSource.FromVisual needs the visual's dispatcher thread.
            UIHelper.RunInUIThread(() =>
            {
                SendDeviceInfo();
                SetupDeviceChangeHook();
            });
        }

        protected override void OnEngineConnectFailed()
        {
            // On connect failure the class timer is unregistered, both speaking recordings are
            // cancelled, the engine is destroyed and the bell ring is hidden.
            Context.LessonStatus.UnRegClassElapsedTimer();
            Context.XiaoSpeaking.CancelRecord();
            Context.Speaking.CancelRecord();
            Context.DestroyEngine();
            HideRing();
        }

        private void SetupDeviceChangeHook()
        {
            // The hook is installed at most once. CleanupRaw removes it and nulls Source, which
            // lets a later connect install it again.
            if (Source != null)
            {
                return;
            }
            Source = PresentationSource.FromVisual(this) as HwndSource;
            Source?.AddHook(WndProc);
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Only WM_DEVICECHANGE is acted on. handled stays false and zero is returned, so every
            // message still reaches normal window processing.
            if ((WindowMessage)msg == WindowMessage.WM_DEVICECHANGE)
            {
                OnDeviceChanged();
            }
            return IntPtr.Zero;
        }

        protected override void OverrideOnBellPlayEnded()
        {
            HideRing();
        }

        protected override void OnTcpConnected()
        {
            // A TCP connect also resends the current camera availability.
            SendDeviceInfo();
        }

        private void HideRing()
        {
            UIHelper.RunInUIThread(() => Ring.Hide(RingContainer));
        }

        private void OnProtoMessage(ProtoMessage message)
        {
            var proto = message.ProtoTuple.Proto;
            // Each cast assumes the proto matches its command type, and commands not listed are
            // ignored. SmallPageState forwards its embedded AppBoxState the same way AppBoxState
            // does.
            switch (message.CommandType)
            {
                case CommandType.SmallStudentEnterResult:
                    OnStudentEnterResult((StudentEnterResultProto)proto);
                    break;
                case CommandType.SmallSingleQuestionQuizState:
                    OnSingleQuestionQuizState((SingleQuestionQuizStateProto)proto);
                    break;
                case CommandType.SmallActiveStage:
                    OnActiveStage((ActiveStageProto)proto);
                    break;
                case CommandType.SmallUpdateStage:
                    OnUpdateStage((UpdateStageProto)proto);
                    break;
                case CommandType.SmallGiveReward:
                    // The reward is added to AwardControl's list on the UI thread.
                    UIHelper.RunInUIThread(() => AwardControl.AwardList.Add((GiveRewardProto)proto));
                    break;
                case CommandType.SmallBan:
                    OnSmallBan((BanProto)proto);
                    break;
                case CommandType.AppBoxState:
                    OnAppBoxState((AppBoxStateProto)proto);
                    break;
                case CommandType.SmallPageState:
                    OnAppBoxState(((PageStateProto)proto).AppBoxState);
                    break;
            }
        }

        private void OnAppBoxState(AppBoxStateProto proto)
        {
            // The false flag marks a live state update; OnRoomInfo passes true for the initial
            // room snapshot.
            AppBoxMixin.OnAppBoxState(proto, false);
        }

        private void OnSmallBan(BanProto proto)
        {
            // The null-conditional makes a null proto compare as null, so it never matches the
            // current user's id and is ignored.
            if (proto?.UserId == UserInfoService.User.Id)
            {
                ClearChatMessageTextBoxFocus();
            }
        }

        private void ClearChatMessageTextBoxFocus()
        {
            if (ChatMessageTextBox.IsFocused)
            {
                // Moving focus downward takes keyboard focus off the chat input, and this only
                // happens when the input holds focus.
                ChatMessageTextBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Down));
            }
        }

        private void OnStudentEnterResult(StudentEnterResultProto proto)
        {
            OnRoomInfo(proto.RoomInfo);
        }

        private void OnRoomInfo(RoomInfoProto proto)
        {
            if (proto == null)
            {
                return;
            }
            // The room's page state is expected to carry an AppBoxState; only a null room info is
            // skipped.
            AppBoxMixin.OnAppBoxState(proto.PageState.AppBoxState, true);
        }

        private void OnSingleQuestionQuizState(SingleQuestionQuizStateProto proto)
        {
            if (proto == null)
            {
                return;
            }
            // Only the Ing and Published quiz statuses take focus away from chat; every other
            // status is ignored.
            switch (proto.Status)
            {
                case SingleQuestionQuizStatus.Ing:
                case SingleQuestionQuizStatus.Published:
                    ClearChatMessageTextBoxFocus();
                    break;
            }
        }

        protected override void CleanupRaw()
        {
            // Base cleanup runs first, then the window hook is removed, and the view model is
            // cleaned up last.
            base.CleanupRaw();
            Source?.RemoveHook(WndProc);
            Source = null;
            Context.Cleanup();
        }

        private void OnCanvasSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The keynote area takes the new size, while the canvas is redrawn with its current
            // actual size.
            Context.PdfContent.InitKeynoteAreaSize(e.NewSize.Width, e.NewSize.Height);
            Context.Canvas.RedrawCurrentPage(Canvas.ActualWidth, Canvas.ActualHeight);
        }

        private void OnChatAreaManipulationBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e)
        {
            // Marking boundary feedback handled stops WPF's default behaviour of moving the window
            // when touch panning goes past the end of the chat list.
            e.Handled = true;
        }

        private void OnChatMessageScrollViewerScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            var chat = Context.Chat;
            if (e == null)
            {
                return;
            }
            var scrollViewer = sender as ScrollViewer;
            if (scrollViewer == null)
            {
                return;
            }
            // Records whether the content is taller than the viewport, meaning the chat overflows
            // one page.
            chat.MessageMoreThanOnePage = scrollViewer.ExtentHeight > scrollViewer.ViewportHeight;
            // On a resize, the saved offset is restored unless the chat resumes itself, and the
            // bottom flag is recomputed.
            if (e.ScrollViewSizeChanged())
            {
                if (!chat.ResumeIfNeeded())
                {
                    var offset = _offsetContainer.GetOffset(-1, e.ViewportHeight, e.ExtentHeight, false);
                    scrollViewer.ScrollToVerticalOffset(offset);
                    // The bottom test treats a gap under 0.0001 as zero, and content shorter than
                    // the viewport also counts. For example, extent 1000, viewport 400 and offset
                    // 600 counts as bottom.
                    chat.IsChatListViewInBottom = Math.Abs(e.ExtentHeight - offset - e.ViewportHeight) < 0.0001
                                                  || e.ExtentHeight < offset + e.ViewportHeight;
                }
                return;
            }
            // Each normal scroll saves the position for later resizes.
            _offsetContainer.SaveOffset(-1, e.VerticalOffset, e.ViewportHeight, e.ExtentHeight);
            if (Math.Abs(e.ExtentHeight - e.VerticalOffset - e.ViewportHeight) < 0.0001
                || e.ExtentHeight < e.VerticalOffset + e.ViewportHeight)
            {
                // At the bottom, a newer page is requested first; if one was requested, the flags
                // stay unchanged until that page arrives.
                if (chat.Messages.RequestNextPage())
                {
                    return;
                }
                // Once no newer page is pending, the new-message hint clears and incoming messages
                // may be added to the visible collection again.
                chat.HasNewMessageToScroll = false;
                chat.IsChatListViewInBottom = true;
                chat.Messages.CanAddToCollection = true;
                return;
            }
            // While the user is scrolled up, new messages are held back from the collection, so
            // the view does not shift.
            chat.Messages.CanAddToCollection = false;
            chat.IsChatListViewInBottom = false;
            if (e.VerticalOffset < 50)
            {
                if (e.ScrollViewExtentHeightChanged())
                {
                    var count = chat.Messages.Count;
                    var prePageCount = chat.Messages.PrePageChatItemCount;
                    // When an earlier page was prepended, the view jumps past the inserted part to
                    // keep the reader's place. For example, extent 2000 with 20 of 40 items new
                    // gives 2000*20/40+50 = 1050.
                    scrollViewer.ScrollToVerticalOffset(scrollViewer.ExtentHeight * prePageCount / count + 50);
                    return;
                }
                // Within 50 px of the top, with no extent change yet, the previous page is
                // requested.
                chat.Messages.RequestPrePage();
            }
        }

        private void OnChatMessageTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter sends, and the box is cleared only when the message was actually sent.
            if (e.Key != Key.Enter)
            {
                return;
            }
            var textBox = sender as Xceed.Wpf.Toolkit.WatermarkTextBox;
            if (textBox == null)
            {
                return;
            }
            if (SendChatMessage(textBox.Text))
            {
                textBox.Text = string.Empty;
            }
        }

        private void OnSendMessageButtonClick(object sender, RoutedEventArgs e)
        {
            var textBox = ChatMessageTextBox;
            if (SendChatMessage(textBox.Text))
            {
                textBox.Text = string.Empty;
            }
        }

        private bool SendChatMessage(string message)
        {
            // The frog event is logged before any check, so every send attempt counts, including
            // empty or throttled ones.
            FrogHelper.AddFrogItem(FrogEnv.Event("sendMessage"), 0, null);
            message = message.Trim();
            var chat = Context.Chat;
            if (chat == null)
            {
                return false;
            }
            if (string.IsNullOrEmpty(message))
            {
                return false;
            }
            var userType = Episode.RoomKey.UserType;
            if (userType == UserType.Student)
            {
                // For students, newlines and any run of whitespace collapse to single spaces. For
                // example, "a\r\n  b" becomes "a b".
                message = message.Replace(Environment.NewLine, " ");
                message = Regex.Replace(message, "\\s+", " ");
                if (message.Length == 0)
                {
                    return false;
                }
            }
            // While a student's chat is not sendable, the throttle toast is hidden and shown
            // again, so repeated attempts restart it and nothing is sent.
            if (userType == UserType.Student && !chat.Sendable)
            {
                TutorToastMessage.Hide(ChatTimeLimitContainer);
                TutorToastMessage.Show(ChatTimeLimitContainer, "发言太快了，休息一下再发", true, 0.85, null, null);
                return false;
            }
            chat.SendChatMessage(message);
            // Refreshing the send timer after a send starts the next throttle window.
            chat.RefreshSendTimer();
            return true;
        }

        private void AwardAnimation()
        {
            // Over one second the image rises by 100 px and fades out. FillBehavior.Stop returns
            // its margin and opacity to their base values afterwards, so the animation can replay.
            var marginAnimation = new ThicknessAnimation
            {
                From = new Thickness(0, 0, 0, 0),
                To = new Thickness(0, -100, 0, 0),
                Duration = TimeSpan.FromSeconds(1),
                FillBehavior = FillBehavior.Stop
            };
            var opacityAnimation = new DoubleAnimation
            {
                From = 1,
                To = 0,
                Duration = TimeSpan.FromSeconds(1),
                FillBehavior = FillBehavior.Stop
            };
            AnimationImage.BeginAnimation(MarginProperty, marginAnimation);
            AnimationImage.BeginAnimation(OpacityProperty, opacityAnimation);
        }

        private void OnDeviceChanged()
        {
            var engineTuple = EngineManager.LiveEngineTuple;
            if (engineTuple == null)
            {
                return;
            }
            // Device changes only trigger a send when camera availability differs from the value
            // last reported.
            if (engineTuple.HasCaptureDevices() == _currentCameraAvailable)
            {
                return;
            }
            SendDeviceInfo();
        }

        private void SendDeviceInfo()
        {
            var engineTuple = EngineManager.LiveEngineTuple;
            if (engineTuple == null)
            {
                return;
            }
            // The availability is read once, so the logged, sent and stored values all agree.
            var cameraAvailable = engineTuple.HasCaptureDevices();
            Logger.CommonLogger.Info(string.Format("SendDeviceInfo: camera {0}", cameraAvailable));
            LiveEngineHelper.SendProto<UpdateUserInfoProto>(p =>
            {
                p.DeviceType = 1;
                p.CameraAvailable = cameraAvailable;
            });
            // The value is stored only after sending, and it is not stored when no engine exists.
            _currentCameraAvailable = cameraAvailable;
        }

        private void ToggleStudentVideoCardButton_OnClick(object sender, RoutedEventArgs e)
        {
            var isChecked = ToggleStudentVideoCardButton.IsChecked.Value;
            // The toggle button's checked state opens or closes the mic area.
            Context.Mic.ToggleMicArea(isChecked);
        }

        private void ExitButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Closing the host window ends the page; this does nothing if the page has no window.
            Window.GetWindow(this)?.Close();
        }

        private void AppboxControl_OnRetryButonCLick()
        {
            AppBoxMixin.DownloadWebApp();
        }

        private void H5AppboxControl_OnClose()
        {
            H5AppBoxMixin.TryDestroyAppBox();
        }

        private void OnActiveStage(ActiveStageProto proto)
        {
            var stageInfo = Context.DataModel.RoomInfo.StageInfo;
            // Only a POSTCLASS stage ends the class, and a missing stage info leaves the class
            // running.
            var stage = stageInfo?.Stage.ElementAt(proto.StageIndex);
            if (stage == null)
            {
                return;
            }
            if (stage.Type == StageProto.StageType.POSTCLASS)
            {
                OnEndClass();
            }
        }

        private void OnUpdateStage(UpdateStageProto proto)
        {
            var dataModel = Context.DataModel;
            // Only updates with the Ring flag show the bell, labelled with the current stage's
            // start time. The ring is hidden again when the bell finishes or the engine connection
            // fails.
            if (proto.Ring)
            {
                var stageInfo = dataModel.RoomInfo.StageInfo;
                if (stageInfo == null)
                {
                    return;
                }
                var startTime = stageInfo.Stage.ElementAt(stageInfo.CurrentStageIndex).StartTime;
                Ring.Show(RingContainer, startTime);
                PlayRing();
            }
        }

        protected override void Reconnect()
        {
            base.Reconnect();
            // Clearing the stored value forces the next device check to resend camera
            // availability, and the view model is reset before content is requested again.
            _currentCameraAvailable = null;
            Context.Reset();
            Context.StartRequestServerContent();
        }

        /// <summary>
        /// This method releases nothing itself; the window hook and the view model are released in
        /// CleanupRaw.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
