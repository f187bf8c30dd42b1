/*
 * Code-behind for a student's small-class live lesson page. The constructor builds the view model
 * and wires an AppBoxMixin to its sub-models. Loading the page registers Messenger handlers and
 * starts the server content requests. Incoming proto messages are routed by command type to
 * handlers for app boxes, bans, quizzes, stages and rewards. The chat scroll viewer handlers track
 * whether the list sits at the bottom and request earlier or later pages. A window hook reports
 * camera availability whenever it changes, and reconnecting resets the view model and requests
 * content again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Messaging;
using Tutor.EngineWrapper;
using Tutor.Foundation.Chat;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Json;
using Tutor.Foundation.NativeApi;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.CommonProto;
using Tutor.Foundation.Proto.SmallProto;
using Tutor.Foundation.Service;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.Frog;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.Logic.View;
using Tutor.Logic.ViewModel;
using Tutor.Student.MVVM.Control;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.MVVM.Mixin;
using Tutor.Student.MVVM.SubViewModel.ChatSubViewModel;
using Tutor.Student.MVVM.ViewModel;
using Tutor.UI.Control;
using Tutor.UI.Util;
using EngineManager = Tutor.Logic.Live.EngineManager;

namespace Tutor.Student.MVVM.View
{
    public sealed partial class ZhongSmallLivePage : LivePageBase, ISmallLivePage

    {
        /// <summary>
        /// Set from the constructor and read once on load, where it decides whether the previous
        /// navigation entry is removed.
        /// </summary>
        private bool _shouldRemoveBackEntry;

        /// <summary>
        /// Camera availability last sent to the server; null means nothing has been sent since
        /// construction or the last Reconnect, so the next device change always sends.
        /// </summary>
        private bool? _currentCameraAvailable;

        private ZhongSmallLivePageViewModel Context { get; }

        /// <summary>
        /// These overrides hand the base page the named XAML elements it uses for toasts, loading,
        /// volume and dialogs.
        /// </summary>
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

        /// <summary>
        /// Window source that holds the WndProc hook; non-null means the hook is installed.
        /// </summary>
        private HwndSource Source { get; set; }

        /// <summary>
        /// Remembers the chat scroll position under key -1 so it can be restored when the viewer is
        /// resized.
        /// </summary>
        private readonly VerticalOffsetContainer _offsetContainer = new VerticalOffsetContainer();

        public ZhongSmallLivePage(EpisodeDetailVo episode, TeamVo team = null, List<TeamVo> teams = null,
            AgendaItemVo[] pendingAgendaItems = null, bool shouldRemoveBackEntry = false, bool nightMode = false)
            : base(episode)
        {
            DataContext = Context = LiveViewModelLocator.CreateZhongSmallLivePageViewModel(episode, this);
            InitializeComponent();

            // The mask's animation is switched off while the initial night mode is applied and
            // switched back on afterwards, so only later toggles animate.
            if (nightMode)
            {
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

            // The mixin gets the view model's sub-models and uses this page as its loading, toast,
            // H5 and message box service.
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
        }

        private void OnPageUnLoaded(object sender, RoutedEventArgs e)
        {
            OnPageUnloadedBase();
            DoExtraUnloadedWork();
        }

        [SuppressMessage("ReSharper", "ExplicitCallerInfoArgument")]
        private void OnPageLoaded(object sender, RoutedEventArgs e)
        {
            // The callback passed to Init hides the loading page and shows the bottom bar.
            OnPageLoadedBase();

            LiveInitIndicator.Init(this, LoadingState, () =>
            {
                LoadingPage.Visibility = Visibility.Collapsed;
                BottomBarArea.Visibility = Visibility.Visible;
            }, LiveInitPhaseType.Live);

            // All handlers are registered with this page as recipient.
            Messenger.Default.Register<ProtoMessage>(this, OnProtoMessage);
            Messenger.Default.Register<EngineErrorMessage>(this, OnEngineError);
            Messenger.Default.Register<EngineMessage>(this, OnEngineMessage);

            Messenger.Default.Register<ScrollMessage>(this, OnScorllMessage);
            Messenger.Default.Register<H5DialogMessage>(this, OnDialogMessage);

            Context.StartRequestServerContent();

            if (_shouldRemoveBackEntry)
            {
                // Runs only when the constructor was asked to, removing the page the user
                // navigated from.
                NavigationService?.RemoveBackEntry();
            }

            // The speaking sub-model calls back into the page to reconnect or to show the speaking
            // card.
            Context.Speaking.ReconnectAction = Reconnect;
            Context.Speaking.ShowSpeakingCardAction = ShowSpeakingCard;
            SpeakingCard.HideWhenNotShowed(Context.Speaking);
        }

        private void ShowSpeakingCard()
        {
            // The callback may arrive off the UI thread, so the visibility check and animation are
            // marshalled to it.
            UIHelper.RunInUIThread(() =>
            {
                if (SpeakingCard.IsSpeakingCardHidden)
                {
                    SpeakingCard.ShowSpeakingCardAnimation();
                }
            });
        }

        private void OnScorllMessage(ScrollMessage message)
        {
            OnChatScrollAction(message.UserId);
        }

        private void OnChatScrollAction(int userId)
        {
            ScrollChatListViewToBottomIfNeeded(userId);
        }

        /// <summary>
        /// The user's own messages always scroll to the bottom; other users' messages scroll only
        /// when the list is already at the bottom, and otherwise the view model is flagged so the
        /// user can be told there is something new.
        /// </summary>
        private void ScrollChatListViewToBottomIfNeeded(int userId)
        {
            var chatVM = Context.Chat;

            var scrollViwer = FindName("StudentChatMessagesScrollViewer") as ScrollViewer;
            if (scrollViwer == null)
            {
                return;
            }

            if (userId == UserInfoService.User.Id)
            {
                // The 50 ms delay gives the new item time to be laid out, so ScrollToBottom
                // reaches the real end.
                UIHelper.RunInUIThreadDelay(TimeSpan.FromMilliseconds(50), scrollViwer.ScrollToBottom);
                return;
            }

            if (chatVM.IsChatListViewInBottom)
            {
                UIHelper.RunInUIThreadDelay(TimeSpan.FromMilliseconds(50), scrollViwer.ScrollToBottom);
                return;
            }

            chatVM.HasNewMessageToScroll = true;
        }

        protected override void OnEngineConnected()

        {
            base.OnEngineConnected();

            // Sends camera state and installs the device hook on the UI thread once the engine is
            // connected.
            UIHelper.RunInUIThread(() =>
            {
                SendDeviceInfo();
                SetupDeviceChangeHook();
            });
        }

        protected override void OnEngineConnectFailed()

        {
            // Stops the class timer and any recording before destroying the engine, then hides the
            // bell ring.
            Context.LessonStatus.UnRegClassElapsedTimer();
            Context.Speaking.CancelRecord();
            Context.DestroyEngine();

            HideRing();
        }

        private void SetupDeviceChangeHook()

        {
            // The hook is added only once; CleanupRaw clears Source so it can be added again.
            if (Source != null)
            {
                return;
            }

            Source = PresentationSource.FromVisual(this) as HwndSource;

            Source?.AddHook(WndProc);
        }

        [SuppressMessage("ReSharper", "RedundantAssignment")]
        [SuppressMessage ("ReSharper", "InconsistentNaming")]
        [SuppressMessage ("ReSharper", "RedundantJumpStatement")]
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Any message that is not WM_DEVICECHANGE is ignored.
            var device_change = (WindowMessage)msg;

            if (device_change == WindowMessage.WM_DEVICECHANGE)
            {
                OnDeviceChanged();
            }

            // handled is left false, so other hooks and default processing still see the message.
            return IntPtr.Zero;
        }

        protected override void OverrideOnBellPlayEnded()

        {
            HideRing();
        }

        protected override void OnTcpConnected()

        {
            // Device info is sent again after the TCP connection comes up, not only after the
            // engine connects.
            SendDeviceInfo();
        }

        private void HideRing()

        {
            UIHelper.RunInUIThread(() => { Ring.Hide(RingContainer); });
        }

        private void OnProtoMessage(ProtoMessage message)

        {
            // Each case casts the proto to the type that belongs to its command; commands without
            // a case are ignored.
            var proto = message.ProtoTuple.Proto;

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

                    // Rewards are added to the award list on the UI thread.
                    UIHelper.RunInUIThread(() => AwardControl.AwardList.Add((GiveRewardProto)proto));
                    break;

                case CommandType.SmallBan:

                    OnSmallBan((BanProto)proto);
                    break;

                case CommandType.AppBoxState:

                    OnAppBoxState((AppBoxStateProto) proto);
                    break;

                case CommandType.SmallPageState:

                    // Page state messages feed only their embedded app box state into the same
                    // handler.
                    OnAppBoxState(((PageStateProto)proto).AppBoxState);

                    break;
            }
        }

        private void OnAppBoxState(AppBoxStateProto proto)
        {
            // Live updates pass false, whereas the initial room info passes true.
            AppBoxMixin.OnAppBoxState(proto, false);
        }

        private void OnSmallBan(BanProto proto)

        {
            // A null proto gives a null user id, which never equals the current user's id, so
            // nothing happens.
            var userId = proto?.UserId;

            if (userId == UserInfoService.User.Id)
            {
                ClearChatMessageTextBoxFocus();
            }
        }

        private void ClearChatMessageTextBoxFocus()

        {
            if (ChatMessageTextBox.IsFocused)

            {
                // Moves focus off the chat box, so a muted student is no longer typing into it.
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

            // Applies the app box state carried in the room info received on entering the room.
            AppBoxMixin.OnAppBoxState(proto.PageState.AppBoxState, true);
        }

        private void OnSingleQuestionQuizState(SingleQuestionQuizStateProto proto)

        {
            if (proto == null)
            {
                return;
            }

            switch (proto.Status)

            {
                // Both an ongoing and an ended quiz take focus away from the chat box.
                case SingleQuestionQuizStatus.Ing:
                case SingleQuestionQuizStatus.End:

                    ClearChatMessageTextBoxFocus();
                    break;
            }
        }

        protected override void CleanupRaw()
        {
            base.CleanupRaw();

            // Removes the device hook and clears Source before the view model is cleaned up.
            Source?.RemoveHook(WndProc);
            Source = null;

            Context.Cleanup();
        }

        private void OnCanvasSizeChanged(object sender, SizeChangedEventArgs e)

        {
            // The keynote area gets the new size, then the current page is redrawn at the canvas's
            // actual size.
            Context.PdfContent.InitKeynoteAreaSize(e.NewSize.Width, e.NewSize.Height);
            Context.Canvas.RedrawCurrentPage(Canvas.ActualWidth, Canvas.ActualHeight);
        }

        private void OnChatAreaManipulationBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e)

        {
            // Marking the feedback handled keeps touch scrolling at the chat edge from moving the
            // window.
            e.Handled = true;
        }

        private void OnChatMessageScrollViewerScrollChanged(object sender, ScrollChangedEventArgs e)

        {
            var chatVM = Context.Chat;

            ScrollChangedEventArgs args = e;

            if (args == null)

            {
                return;
            }

            var scroll = sender as ScrollViewer;

            if (scroll == null)

            {
                return;
            }

            // Tells the view model whether the messages overflow one viewport.
            chatVM.MessageMoreThanOnePage = scroll.ExtentHeight > scroll.ViewportHeight;
            
            // On a resize the saved offset is restored unless the view model resumes its own
            // position, and the bottom flag is recomputed from the restored offset.
            if (args.ScrollViewSizeChanged())
            {
                if (!chatVM.ResumeIfNeeded())
                {
                    double offset = _offsetContainer.GetOffset(-1, args.ViewportHeight, args.ExtentHeight, false);

                    scroll.ScrollToVerticalOffset(offset);

                    bool inBottom =
                    Math.Abs(args.ExtentHeight - offset - args.ViewportHeight) < 0.0001 ||
                    args.ExtentHeight < offset + args.ViewportHeight; 

                    chatVM.IsChatListViewInBottom = inBottom;
                }

                return;
            }

            // Every scroll that is not a resize updates the saved offset.
            _offsetContainer.SaveOffset(-1, args.VerticalOffset, args.ViewportHeight, args.ExtentHeight);

            // At the bottom means within 0.0001 of the end or past it; there the next page is
            // requested, and if it succeeds the bottom flags are left unchanged until the next
            // scroll event.
            if (Math.Abs(args.ExtentHeight - args.VerticalOffset - args.ViewportHeight) < 0.0001 ||
                args.ExtentHeight < args.VerticalOffset + args.ViewportHeight)

            {
                bool succeed = chatVM.Messages.RequestNextPage();
                if (succeed)
                {
                    return;
                }
            }
            else
            {
                // Away from the bottom, new messages stop being added to the visible collection.
                chatVM.Messages.CanAddToCollection = false;
                chatVM.IsChatListViewInBottom = false;

                // Within 50 px of the top, earlier messages are loaded.
                if (args.VerticalOffset < 50)
                {
                    // When the extent grew because an earlier page arrived, the view jumps to
                    // where the old first item now is, for example extent 2000, 20 earlier items
                    // of 40 total gives 2000 * 20 / 40 + 50 = 1050.
                    if (ScrollChangedEventArgsExtension.ScrollViewExtentHeightChanged(e))
                    {
                        var totalItemCount = chatVM.Messages.Count; 
                        var oldIndex = chatVM.Messages.PrePageChatItemCount;

                        scroll.ScrollToVerticalOffset(scroll.ExtentHeight * oldIndex / totalItemCount +
                                                      50);

                        return;
                    }

                    chatVM.Messages.RequestPrePage();
                }

                return;
            }

            // Reached only at the bottom when no next page was requested successfully; the list is
            // marked as at the bottom and new messages flow into it again.
            chatVM.HasNewMessageToScroll = false;
            chatVM.IsChatListViewInBottom = true;
            chatVM.Messages.CanAddToCollection = true;
        }

        private void OnChatMessageTextBoxKeyDown(object sender, KeyEventArgs e)

        {
            // Enter sends the text and clears the box only if the send succeeded.
            if (e.Key == Key.Enter)

            {
                var selt = sender as Xceed.Wpf.Toolkit.WatermarkTextBox;

                if (selt == null)

                {
                    return;
                }

                var txtMessage = selt.Text;

                if (SendChatMessage(txtMessage))

                {
                    selt.Text = string.Empty;
                }
            }
        }

        private void OnSendMessageButtonClick(object sender, RoutedEventArgs e)
        {
            var edit = ChatMessageTextBox;

            var txtMessage = edit.Text;

            if (SendChatMessage(txtMessage))
            {
                edit.Text = string.Empty;
            }
        }

        /// <summary>
        /// Returns true only when a message was handed to the chat view model, so callers clear the
        /// input only then.
        /// </summary>
        private bool SendChatMessage(string message)
        {
            // The event is logged before validation, so every send attempt is counted, including
            // rejected ones.
            FrogHelper.AddFrogItem(FrogEnv.Event("sendMessage"));

            message = message.Trim();

            var chatVM = Context.Chat;

            if (chatVM == null)
            {
                return false;
            }

            if (string.IsNullOrEmpty(message))
            {
                return false;
            }

            var type = Episode.RoomKey.UserType;

            if (type == UserType.Student)
            {
                // For students, newlines and runs of whitespace collapse to single spaces, for
                // example "a\r\n\r\n  b" becomes "a b".
                message = message.Replace(Environment.NewLine, " ");

                message = Regex.Replace(message, @"\s+", " ");

                if (message.Length == 0)
                {
                    return false;
                }
            }

            // Students who are not allowed to send yet get a toast; it is hidden first so that
            // repeated attempts show it afresh.
            if (type == UserType.Student && !chatVM.Sendable)

            {
                TutorToastMessage.Hide(ChatTimeLimitContainer);
                TutorToastMessage.Show(ChatTimeLimitContainer, "发言太快了，休息一下再发", opacity: 0.85);

                return false;
            }

            chatVM.SendChatMessage(message);

            // Restarts the send timer after each accepted message.
            chatVM.RefreshSendTimer();

            return true;
        }

        private void AwardAnimation()
        {
            // Over one second the image moves up 100 px and fades out; FillBehavior.Stop returns
            // both properties to their base values when it ends.
            ThicknessAnimation ta = new ThicknessAnimation()

            {
                Duration = TimeSpan.FromSeconds(1),
                From = new Thickness(0, 0, 0, 0),

                To = new Thickness(0, -100, 0, 0),

                FillBehavior = FillBehavior.Stop
            };

            DoubleAnimation da = new DoubleAnimation()

            {
                Duration = TimeSpan.FromSeconds(1),
                From = 1,

                To = 0,

                FillBehavior = FillBehavior.Stop
            };

            AnimationImage.BeginAnimation(MarginProperty, ta);
            AnimationImage.BeginAnimation(OpacityProperty, da);
        }

        private void OnDeviceChanged()

        {
            // Does nothing without a live engine.
            var engine = EngineManager.LiveEngineTuple;

            if (engine == null)
            {
                return;
            }

            var hasCameraDevices = engine.HasCaptureDevices();

            // Sends only when camera availability differs from the value last sent; after a reset
            // the cached value is null, so any device change sends.
            if (hasCameraDevices == _currentCameraAvailable)
            {
                return;
            }
            
            SendDeviceInfo();
        }

        private void SendDeviceInfo()

        {
            var engine = EngineManager.LiveEngineTuple;

            if (engine == null)
            {
                return;
            }

            var cameraAvailable = engine.HasCaptureDevices();

            CommonLogger.Info($"SendDeviceInfo: camera {cameraAvailable}");

            LiveEngineHelper.SendProto<UpdateUserInfoProto>(p =>

            {
                // The camera flag is sent along with device type 1.
                p.DeviceType = 1;
                p.CameraAvailable = cameraAvailable;
            });

            // Cached after sending, so OnDeviceChanged can skip device events that do not change
            // the camera state.
            _currentCameraAvailable = cameraAvailable;
        }

        private void ToggleStudentVideoCardButton_OnClick(object sender, RoutedEventArgs e)

        {
            var isChecked = ToggleStudentVideoCardButton.IsChecked.Value;

            // The toggle's checked state shows or hides the mic area.
            Context.Mic.ToggleMicArea(isChecked);
        }

        private void ExitButton_OnClick(object sender, RoutedEventArgs e)

        {
            // Exiting closes the window that hosts the page, if there is one.
            var window = Window.GetWindow(this);
            window?.Close();
        }

        private void AppboxControl_OnRetryButonCLick()
        {
            AppBoxMixin.DownloadWebApp();
        }

        private void OnActiveStage(ActiveStageProto proto)
        {
            var stageInfo = Context.DataModel.RoomInfo.StageInfo;
            // The stage is looked up by index in the room's stage list; a missing stage info makes
            // it null and ends the handler.
            var stage = stageInfo?.Stage.ElementAt(proto.StageIndex);

            if (stage == null)
            {
                return;
            }

            switch (stage.Type)
            {
                // Only the post-class stage is handled, and it ends the class.
                case StageProto.StageType.POSTCLASS:
                    OnEndClass();
                    break;
            }
        }

        private void OnUpdateStage(UpdateStageProto proto)
        {
            var model = Context.DataModel;

            // Only updates with the ring flag show the ring, using the start time of the current
            // stage; it is hidden when the bell ends or the engine fails to connect.
            if (proto.Ring)
            {
                var stageInfo = model.RoomInfo.StageInfo;
                if (stageInfo == null)
                {
                    return;
                }

                long startTime = stageInfo.Stage.ElementAt(stageInfo.CurrentStageIndex).StartTime;
                Ring.Show(RingContainer, startTime);
                PlayRing();
            }
        }

        protected override void Reconnect()
        {
            // Clears the cached camera state and resets the view model before requesting server
            // content again, the same request made on load.
            base.Reconnect();
        
            _currentCameraAvailable = null;
            
            Context.Reset();
            
            Context.StartRequestServerContent();
        }

        /// <summary>
        /// Does nothing; hook and view model cleanup happen in CleanupRaw.
        /// </summary>
        public void Dispose() { }
    }
}
