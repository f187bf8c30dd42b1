/*
 * The live large-class pages made for the plain form of XiaoLargeForeLivePage (XiaoLargeLivePage,
 * ZhongLargeLivePage, XiaoLargeEngLivePage): courseware and app boxes, speaking, chat and ranks,
 * class bell and end of class over a LargeLivePageViewModelBase; the mentor's tool, ban and
 * chat-window parts of that page are left out. The pages' XAML names the elements read here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using GalaSoft.MvvmLight.Messaging;
using ProtoBuf;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.CommonProto;
using Tutor.Foundation.Proto.LargeProto;
using Tutor.Foundation.Service;
using Tutor.Logic.Frog;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.Logic.URL;
using Tutor.Logic.ViewModel;
using Tutor.Student.MVVM.Control;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.MVVM.Mixin;
using Tutor.Student.MVVM.SubViewModel;
using Tutor.Student.MVVM.ViewModel;
using Tutor.UI.Control;

namespace Tutor.Student.MVVM.View
{
    /// <summary>
    /// Subclasses construct with episode data and then call Init. Init sets the view model and
    /// loads the XAML before any named element or Context is read. OnPageLoaded then wires messages
    /// and starts the server content request.
    /// </summary>
    public class LargeLivePageBase : LivePageBase, ILessonLivePage, ICountDownTimerService
    {
        /// <summary>
        /// Taken from the constructor; when true, loading drops the previous navigation entry so
        /// going back skips it.
        /// </summary>
        private readonly bool _shouldRemoveBackEntry;

        /// <summary>
        /// Assigned only in Init. Members that read it, such as NightMode and the message handlers,
        /// throw until Init has run.
        /// </summary>
        private LargeLivePageViewModelBase Context { get; set; }

        // The Xiao rooms' speaking part (none in the Zhong room).
        protected virtual XiaoSpeakingSubViewModel XiaoSpeakingViewModel => null;

        /// <summary>
        /// These properties look up the XAML element by name on every read. They work only after
        /// InitializeComponent, and a cast throws if the element has another type.
        /// </summary>
        private Grid CenterTopToastContainer => (Grid)FindName(nameof(CenterTopToastContainer));
        private Grid FullPageContainer => (Grid)FindName(nameof(FullPageContainer));
        private Grid DialogContainer => (Grid)FindName(nameof(DialogContainer));
        private VolumeControl VolumeControl => (VolumeControl)FindName(nameof(VolumeControl));
        private ProtectEyeMask NightModeMask => (ProtectEyeMask)FindName(nameof(NightModeMask));
        private AppBoxControl AppBoxContainer => (AppBoxControl)FindName(nameof(AppBoxContainer));
        private H5AppBoxControl H5AppBoxContainer => (H5AppBoxControl)FindName(nameof(H5AppBoxContainer));
        private TextBlock LoadingState => (TextBlock)FindName(nameof(LoadingState));
        private Grid LoadingPage => (Grid)FindName(nameof(LoadingPage));
        private Border BottomBarArea => (Border)FindName(nameof(BottomBarArea));
        private Grid RingContainer => (Grid)FindName(nameof(RingContainer));
        private SpeakingCard LectureSpeakingCard => (SpeakingCard)FindName(nameof(LectureSpeakingCard));
        private TabControl StudentTabControl => (TabControl)FindName(nameof(StudentTabControl));
        private CountDownTimerBar CountDownService => (CountDownTimerBar)FindName(nameof(CountDownService));

        /// <summary>
        /// Maps the base page's toast, loading, dialog and volume hooks onto this page's named
        /// elements; loading covers the whole page through FullPageContainer.
        /// </summary>
        protected override Grid ToastContainer
        {
            get { return CenterTopToastContainer; }
        }

        protected override Grid LoadingContainer
        {
            get { return FullPageContainer; }
        }

        protected override Grid DialogGrid
        {
            get { return DialogContainer; }
        }

        protected override VolumeControl Volume
        {
            get { return VolumeControl; }
        }

        protected override bool NightMode
        {
            get { return Context.LessonStatus.NightMode; }
        }

        public LargeLivePageBase()
        {
        }

        /// <summary>
        /// Only stores the arguments; the derived page must still call Init. The parameterless
        /// constructor leaves all of these unset.
        /// </summary>
        protected LargeLivePageBase(EpisodeDetailVo episode, TeamVo team, List<TeamVo> teams, AgendaItemVo[] pendingAgendaItems,
            bool shouldRemoveBackEntry, LessonDetailVo lessonDetail) :
                base(episode)
        {
            Team = team;
            Teams = teams;
            LessonDetail = lessonDetail;
            _shouldRemoveBackEntry = shouldRemoveBackEntry;
            PendingAgendaItems = pendingAgendaItems;
        }

        /// <summary>
        /// The page's view model (made by its factory with the page as its services), then the
        /// page's XAML and the app box helpers.
        /// </summary>
        protected void Init(LargeLivePageViewModelBase context, bool nightMode)
        {
            // DataContext is set before InitializeComponent, so the XAML bindings resolve against
            // this view model as soon as they are created.
            DataContext = Context = context;
            ((IComponentConnector)this).InitializeComponent();
            // Animation is off while night mode is switched on, so the mask appears at once on
            // open; it is turned back on so later toggles animate.
            if (nightMode)
            {
                NightModeMask.NeedAnimation = false;
                Context.LessonStatus.NightMode = true;
                NightModeMask.NeedAnimation = true;
            }

            // The page itself serves as the mixin's loading, toast, H5 and message box services.
            // The mentor tool, which may be null, receives question-state updates.
            AppBoxMixin = new AppBoxMixin(Context.PdfContent.WebAppAgent)
            {
                PdfContent = Context.PdfContent,
                Canvas = Context.Canvas,
                LessonStatus = Context.LessonStatus,
                AppBoxContainer = AppBoxContainer,
                LargeDataModel = Context.DataModel,
                LoadingService = this,
                ToastService = this,
                LoadH5Service = this,
                MessageBoxService = this,
                UpdateMentorToolsQuestionStateService = Context.MentorTool
            };
            // The app box's retry button runs the web app download again.
            AppBoxContainer.OnRetryButonCLick += AppBoxMixin.DownloadWebApp;
            H5AppBoxMixin = new H5AppBoxMixin(Context.PdfContent.WebAppAgent)
            {
                AppBoxContainer = H5AppBoxContainer
            };
        }

        protected void OnPageLoaded(object sender, RoutedEventArgs e)
        {
            OnPageLoadedBase();
            // Until the live init phases finish, the loading page stays up; the callback then
            // hides it and shows the bottom bar.
            LiveInitIndicator.Init(this, LoadingState, () =>
            {
                LoadingPage.Visibility = Visibility.Collapsed;
                BottomBarArea.Visibility = Visibility.Visible;
            }, LiveInitPhaseType.Live);
            Messenger.Default.Register<ProtoMessage>(this, OnProtoMessage);
            Messenger.Default.Register<EngineErrorMessage>(this, OnEngineError);
            Messenger.Default.Register<EngineMessage>(this, OnEngineMessage);
            Messenger.Default.Register<H5DialogMessage>(this, OnDialogMessage);

            // The server request starts after the Messenger registrations above, so the messages
            // it triggers reach these handlers.
            Context.StartRequestServerContent();

            if (_shouldRemoveBackEntry)
            {
                NavigationService?.RemoveBackEntry();
            }

            // Only Xiao pages supply a speaking view model; the Zhong page returns null and skips
            // this.
            if (XiaoSpeakingViewModel != null)
            {
                XiaoSpeakingViewModel.ReconnectAction = Reconnect;
            }
            Context.Speaking.ReconnectAction = Reconnect;
            Context.Speaking.ShowSpeakingCardAction = ShowSpeakingCard;
            LectureSpeakingCard.HideWhenNotShowed(Context.Speaking);
        }

        protected void OnPageUnloaded(object sender, RoutedEventArgs e)
        {
            OnPageUnloadedBase();
            DoExtraUnloadedWork();
        }

        /// <summary>
        /// Resets the view model and requests server content again, so state is rebuilt from the
        /// fresh room info rather than kept from before the drop.
        /// </summary>
        protected override void Reconnect()
        {
            base.Reconnect();
            Context.Reset();
            Context.StartRequestServerContent();
        }

        protected override void CleanupRaw()
        {
            base.CleanupRaw();
            Context.Cleanup();
        }

        /// <summary>
        /// Dispatches room messages; each cast assumes the proto type that goes with the command
        /// type.
        /// </summary>
        private void OnProtoMessage(ProtoMessage message)
        {
            IExtensible proto = message.ProtoTuple.Proto;
            switch (message.CommandType)
            {
                // Student enter, mentor enter and room info messages all carry room info and are
                // handled the same way.
                case CommandType.LargeStudentEnterResult:
                    OnRoomInfo(((StudentEnterResultProto)proto).RoomInfo);
                    break;
                case CommandType.LargeMentorEnterResult:
                    OnRoomInfo(((MentorEnterResultProto)proto).RoomInfo);
                    break;
                case CommandType.LargeRoomInfo:
                    OnRoomInfo((RoomInfoProto)proto);
                    break;
                case CommandType.LargeActiveStage:
                    OnActiveStage((ActiveStageProto)proto);
                    break;
                case CommandType.LargeUpdateStage:
                    OnUpdateStage((UpdateStageProto)proto);
                    break;
                case CommandType.LargeEndClass:
                    // Ends class here only when the room has no stages (StageInfo or Stage null,
                    // or zero stages): null > 0 is false, so the negation is true. Rooms with
                    // stages end through OnActiveStage instead.
                    if (!(Context.DataModel.RoomInfo?.StageInfo?.Stage?.Count > 0))
                    {
                        OnEndClass();
                    }
                    break;
                case CommandType.H5Dialog:
                    OnH5Dialog((H5DialogProto)proto);
                    break;
                // App box state arrives alone or inside a page state; both are applied as updates,
                // not as initial state.
                case CommandType.AppBoxState:
                    AppBoxMixin.OnAppBoxState((AppBoxStateProto)proto, false);
                    break;
                case CommandType.LargePageState:
                    AppBoxMixin.OnAppBoxState(((PageStateProto)proto).AppBoxState, false);
                    break;
            }
        }

        /// <summary>
        /// A failed engine connection stops the class timer, cancels any recording in progress,
        /// destroys the engine and hides the bell.
        /// </summary>
        protected override void OnEngineConnectFailed()
        {
            Context.LessonStatus.UnRegClassElapsedTimer();
            XiaoSpeakingViewModel?.CancelRecord();
            Context.Speaking.CancelRecord();
            Context.DestroyEngine();
            Ring.Hide(RingContainer);
        }

        /// <summary>
        /// The bell callback may arrive off the UI thread, so the ring is hidden through the UI
        /// dispatcher.
        /// </summary>
        protected override void OverrideOnBellPlayEnded()
        {
            UIHelper.RunInUIThread(() => Ring.Hide(RingContainer));
        }

        /// <summary>
        /// StageIndex points into the room's stage list, and ElementAt throws if it is out of
        /// range. Activating the POSTCLASS stage ends the class.
        /// </summary>
        private void OnActiveStage(ActiveStageProto proto)
        {
            var dataModel = Context.DataModel;
            if (dataModel.RoomInfo?.StageInfo == null)
            {
                return;
            }

            var stageProto = dataModel.RoomInfo.StageInfo.Stage.ElementAt(proto.StageIndex);
            if (stageProto.Type == StageProto.StageType.POSTCLASS)
            {
                OnEndClass();
            }
        }

        /// <summary>
        /// The bell shows the start time of the data model's current stage, not one from the proto.
        /// The ring is shown and played only when proto.Ring is set.
        /// </summary>
        private void OnUpdateStage(UpdateStageProto proto)
        {
            var dataModel = Context.DataModel;
            if (dataModel.RoomInfo?.StageInfo == null)
            {
                return;
            }
            var startTime = dataModel.RoomInfo.StageInfo.Stage.ElementAt(dataModel.RoomInfo.StageInfo.CurrentStageIndex).StartTime;
            if (proto.Ring)
            {
                Ring.Show(RingContainer, startTime);
                PlayRing();
            }
        }

        private void OnH5Dialog(H5DialogProto proto)
        {
            // A page without a team sends team id 0 in the dialog URL.
            var url = UrlFactory.FormatH5DialogUrl(proto.UrlPath, Episode.Id, Team?.TeamId ?? 0, proto.ExtraParams);
            ShowH5Dialog(url);
        }

        /// <summary>
        /// The proto is only checked for null. The app box state is read from
        /// Context.DataModel.RoomInfo, and a null PageState passes a null state on.
        /// </summary>
        private void OnRoomInfo(RoomInfoProto proto)
        {
            if (proto == null)
            {
                return;
            }

            // isInit true marks this as the room's starting app box state rather than a live
            // change.
            AppBoxMixin.OnAppBoxState(Context.DataModel.RoomInfo.PageState?.AppBoxState, isInit: true);
        }

        /// <summary>
        /// Runs on the UI thread and plays the show animation only when the card is hidden, so
        /// repeated calls do not restart it.
        /// </summary>
        private void ShowSpeakingCard()
        {
            UIHelper.RunInUIThread(() =>
            {
                if (LectureSpeakingCard.IsSpeakingCardHidden)
                {
                    LectureSpeakingCard.ShowSpeakingCardAnimation();
                }
            });
        }

        /// <summary>
        /// SelectionChanged bubbles up from selectors inside the tabs, such as the rank list, so
        /// only events raised by the TabControl itself switch tabs.
        /// </summary>
        protected void StudentTabControl_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!(e.Source is TabControl))
            {
                return;
            }

            // Tab 0 is chat: the new-message flag is cleared, ranks stop refreshing, chat resumes
            // and becomes visible.
            if (StudentTabControl.SelectedIndex == 0)
            {
                // 切换到班聊
                Context.Chat.HasNewMessage = false;
                Context.AssistRank?.ResetRanks();
                Context.Chat.ResumeIfNeeded();
                Context.Chat.IsVisible = true;
            }
            else if (StudentTabControl.SelectedIndex == 1)
            {
                // 切换到排行榜
                FrogHelper.AddFrogItem(FrogEnv.Click("rankingList"));
                // Tab 1 is the rank list. While chat is hidden, a chat longer than one page stops
                // adding messages to its collection, and ResumeIfNeeded picks this up again when
                // chat is shown.
                if (Context.Chat.MessageMoreThanOnePage)
                {
                    Context.Chat.Messages.CanAddToCollection = false;
                }
                Context.Chat.IsVisible = false;
                Context.AssistRank?.StartRefresh();
            }

            // Marked handled so the selection change does not bubble on to outer selectors.
            e.Handled = true;
        }

        /// <summary>
        /// Handling boundary feedback stops WPF from moving the window when a touch pan runs past
        /// the end of a list.
        /// </summary>
        protected void OnBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// After each binding update with items, the list scrolls back to its first entry.
        /// </summary>
        protected void RankListView_OnTargetUpdated(object sender, DataTransferEventArgs e)
        {
            var listView = sender as ListView;
            if (listView?.Items.Count > 0)
            {
                listView.ScrollIntoView(listView.Items[0]);
            }
        }

        protected void ExitButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Closes the window that holds the page; nothing happens if the page is not in a
            // window.
            Window.GetWindow(this)?.Close();
        }

        // This page has no mentor tool: a notification is only taken off the list.
        public void MentorNotificationOnClick(LargeMentorNotification notification)
        {
            MentorNotificationOnClose(notification);
        }

        public void MentorNotificationOnClose(LargeMentorNotification notification)
        {
            // MentorTool may be null, and removing a notification that is not in the list leaves
            // it unchanged.
            Context.MentorTool?.MentorToolNotifier.DisplayNotifications.Remove(notification);
        }

        // The Xiao rooms' count-down bar (the Zhong room has none and sets no timer).
        void ICountDownTimerService.SetCountDownTimer(double initialPos, TimeSpan duration)
        {
            CountDownService?.SetCountDownTimer(initialPos, duration);
        }

        void ICountDownTimerService.SetCountDownTimer(long utcMillisecondStartTime, int durationInMilliseconds)
        {
            CountDownService?.SetCountDownTimer(utcMillisecondStartTime, durationInMilliseconds);
        }
    }
}
