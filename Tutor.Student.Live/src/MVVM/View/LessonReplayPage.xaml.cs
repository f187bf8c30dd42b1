/*
 * Plays back a recorded lesson in a WPF page and keeps the page's controls in step with the replay
 * engine. On load it registers Messenger handlers, enters the episode through the view model's
 * unit manager and shows a loading indicator. Engine messages then drive the flow:
 * SimulatedRoomStart starts the view model's seek handling, SimulatedRoomFinished plays from 0,
 * and MediaInfo syncs the room snapshot, starts a 200 ms poll of the play position and enables the
 * slider. Room protos update the view model and show or hide the pre-class and recess masks, and
 * errors pass through an ErrorCenter that chooses go back, reconnect or ignore. Cleanup undoes the
 * registrations and timers that loading set up.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using GalaSoft.MvvmLight.Messaging;
using Tutor.EngineWrapper;
using Tutor.Foundation.Const;
using Tutor.Foundation.Data.Engine;
using Tutor.Foundation.NativeApi;
using Tutor.Foundation.json;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Service;
using Tutor.Foundation.Proto.LectureProto;
// The lecture room's other messages are the large room's (as in Tutor.Foundation.Data.Engine's Lecture* classes).
using Tutor.Foundation.Proto.LargeProto;
using RoomInfoProto = Tutor.Foundation.Proto.LectureProto.RoomInfoProto;
using MembershipProto = Tutor.Foundation.Proto.LectureProto.MembershipProto;
using RoomSnapshotProto = Tutor.Foundation.Proto.LectureProto.RoomSnapshotProto;
using Tutor.Foundation.Thread;
using Tutor.Foundation.Update;
using Tutor.Foundation.Util;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.Frog;
using Tutor.Logic.Message;
using Tutor.Logic.RealTimeLog;
using Tutor.Logic.Unit;
using Tutor.Logic.View;
using Tutor.Logic.ViewModel;
using Tutor.Student.Const;
using Tutor.Student.Logic.Model;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.MVVM.ViewModel;
using Tutor.UI.Control;
using Tutor.UI.View;

namespace Tutor.Student.MVVM.View
{
    /// <summary>
    /// Interaction logic for LessonReplayPage.xaml
    /// </summary>
    public partial class LessonReplayPage : Page, ILogicPage, IToastService, IMessageBoxService
    {
        /// <summary>
        /// Whether the page treats the speed popup as open; the speed button toggles it, and
        /// OnSpeedPopupClosed leaves it set while that button is pressed.
        /// </summary>
        private bool _speedPopupOpen;
        /// <summary>
        /// Index into _speeds of the active speed; the matching button sits at item index * 2 of
        /// SpeedListView.
        /// </summary>
        private int _curSpeedIndex;
        /// <summary>
        /// Polls the replay position every 200 ms while running. Elapsed is raised off the UI
        /// thread, so UpdateElapsedTime marshals its work to it.
        /// </summary>
        private readonly System.Timers.Timer _timer;
        /// <summary>
        /// Set true by seeks and false by a normal resume, then passed to Context.StartSeek when
        /// the engine reports SimulatedRoomStart.
        /// </summary>
        private bool _needToDeleteChatMessage;

        public LessonReplayPageViewModel Context
        {
            get;
            set;
        }

        private ErrorCenter ErrorCenter
        {
            get;
            set;
        }

        public int CurSpeedIndex
        {
            get
            {
                return _curSpeedIndex;
            }
            set
            {
                // The setter has no equality check and indexes the list view directly, so it needs
                // the speed buttons to exist. For value 3 it recolors item 6 orange, makes the
                // previous button white and copies item 6's content onto SpeedButton.
                var lastSelectItem = SpeedListView.Items[_curSpeedIndex * 2] as Button;
                var currentSelectItem = SpeedListView.Items[value * 2] as Button;
                lastSelectItem.Foreground = Brushes.White;
                currentSelectItem.Foreground = _selectedColor;
                SpeedButton.Content = currentSelectItem.Content;
                _curSpeedIndex = value;
            }
        }

        /// <summary>
        /// Speeds in the same order as the speed buttons. OnPlaySpeedChanged parses a button's
        /// text, minus its last character, and looks the number up here by exact equality, so 1.25
        /// maps to index 2.
        /// </summary>
        private readonly List<double> _speeds = new List<double>() { 0.8, 1.0, 1.25, 1.5, 2.0 };
        private readonly SolidColorBrush _selectedColor = new SolidColorBrush(Color.FromRgb(255, 116, 0));

        private RecessMask Mask = new RecessMask();
        /// <summary>
        /// Key for adding and removing the recess countdown handler in TimerCenter; both calls must
        /// pass the same value so the removal matches.
        /// </summary>
        private double OneSecondInterval = 1000;

        public LessonReplayPage(EpisodeDetailVO episode)
        {
            InitializeComponent();
            Context = new LessonReplayPageViewModel(episode);
            this.DataContext = Context;
            // The poll timer is created stopped; OnSyncMedia starts it once the engine has media.
            _timer = new System.Timers.Timer(200);
            _timer.Elapsed += UpdateElapsedTime;
        }

        /// <summary>
        /// Runs on Loaded. Every Messenger registration here is paired with an Unregister in
        /// Cleanup, which runs on Unloaded.
        /// </summary>
        private void OnPageLoaded(object sender, RoutedEventArgs e)
        {
            // frog event
            FrogHelper.AddFrogItem(StudentFrog.LessonOnlinePlayback.Event("display"));
            // 直播回看时长统计
            StudentFrog.LessonOnlinePlayback.Duration("duration").Start();
            // The "duration" counter started here is ended and reported in Cleanup.
            StudentFrog.LessonOnlinePlayback.Duration("chatDuration").Start();

            // Keeps the display and system awake during playback until Cleanup turns this off.
            Kernel32Api.EnableConstantDisplayAndPower(true);

            var model = Context.DataModel as LessonRoomPageModel;
            // Without a LessonRoomPageModel nothing is registered or entered, so the page stays
            // inert.
            if (model == null)
            {
                return;
            }
            Messenger.Default.Register<UnitErrorMessage>(this, OnUnitError);
            Messenger.Default.Register<EngineMessage>(this, OnEngineMessage);
            Messenger.Default.Register<UpdateMessage>(this, UpdateState);
            Messenger.Default.Register<ScrolledMessage>(this, OnScroll);
            Messenger.Default.Register<LoadingMessage>(this, OnLoadingMessage);
            Messenger.Default.Register<EngineErrorMessage>(this, OnEngineError);

            var mainWindow = Application.Current.MainWindow as IMainWindow;
            if (mainWindow == null)
            {
                return;
            }
            var mainPageVm = mainWindow.GetMainViewModel();
            mainPageVm.SetCanGoback(NavigationService.CanGoBack);
            mainPageVm.SetEpisodeTitle(model.EpisodeDetail.Name);

            var helper = ResourceHelper.FromResourceDictionary(Application.Current.Resources, "ErrorMessageString");
            var topContainer = mainWindow.GetTopContainer();
            // The error center gets this page as both its toast service and its message box
            // service.
            ErrorCenter = new StudentErrorCenter(this, this);

            MenuList.ClickAboutUs += NavigatedToAboutUs;

            // Selects 1.0 in the speed list and highlights it before playback starts.
            CurSpeedIndex = 1;
            // Starts the episode's unit. The ReConnect error path repeats this same call.
            Context.UnitManager.Enter(model.EpisodeDetail.Id, UnitId.CompatibleVersionUnit, 2);

            // When the chat collection loads a page, OnRequestPerPage moves the scroll position.
            Context.ReplayAssist.Messages.PerPageDelegate += OnRequestPerPage;

            var styleHelper = ResourceHelper.FromResourceDictionary(Application.Current.Resources, "BusyIndicatorStyle");
            var stringHelper = ResourceHelper.FromResourceDictionary(Application.Current.Resources, "TutorStudentString");
            // The keynote area stays busy until a DownloadKeynote loading message with IsBusy
            // false hides it.
            TutorLoading.Show(KeynoteAreaContainer, styleHelper.GetResource("BusyIndicatorStyle2") as Style,
                stringHelper.GetResource("PdfLoading").ToString(), false);

            Context.NeedDisplayRedPoint = mainPageVm.GetNeedDisplayRedPoint();
        }

        private void OnPageUnLoaded(object sender, RoutedEventArgs e)
        {
            Cleanup();
        }

        private void OnEngineError(EngineErrorMessage message)
        {
            // A failed replay stops both the recess handler and the poll timer, then destroys the
            // engine on the engine loop rather than on this thread.
            if (message.ErrorCode == CombineErrorCode.ReplayFailed)
            {
                KillRecessTimer();
                StopTimer();
                EngineLoop.RunInLoop(EngineManager.Destroy);
            }
            // The error code and sub-code are joined as text, so code 12 with sub-code 3 is logged
            // as "123".
            RealTimeLogger.LogEvent(StudentRealTimeLog.LessonEventPrefix + StudentRealTimeLog.ExitRoom, null,
                    new Dictionary<string, string> { { "errorCode", $"{(int)message.ErrorCode}{message.SubCode}" } });
            // The error center receives the episode id, or 0 when there is no model, and its
            // decision is carried out below.
            HandleErrorNeedToDo(ErrorCenter.OnEngineError(message, (Context.DataModel as LessonRoomPageModel)?.EpisodeDetail.Id ?? 0));
        }

        private void HandleErrorNeedToDo(ErrorNeedTodo todo)
        {
            // All outcomes run on the UI thread because they touch navigation and page elements.
            UIHelper.RunInUIThread(new Action<ErrorNeedTodo>(_todo =>
            {
                var styleHelper = ResourceHelper.FromResourceDictionary(Application.Current.Resources, "BusyIndicatorStyle");
                var model = Context.DataModel as LessonRoomPageModel;
                switch (todo)
                {
                    case ErrorNeedTodo.Goback:
                        if (NavigationService.CanGoBack)
                        {
                            // The unit manager is marked broken before leaving, and only when
                            // there is a page to go back to.
                            SetBroken(true);
                            NavigationService?.GoBack();
                        }
                        break;

                    case ErrorNeedTodo.ReConnect:
                        // Reconnecting shows the busy indicator with no text and empties the chat,
                        // then re-enters the unit with the same arguments as OnPageLoaded.
                        TutorLoading.Show(KeynoteAreaContainer, styleHelper.GetResource("BusyIndicatorStyle2") as Style,
                            string.Empty, true);
                        Context.ReplayAssist.Messages.ClearAllMessage();
                        if (model == null)
                        {
                            break;
                        }
                        Context.UnitManager.Enter(model.EpisodeDetail.Id, UnitId.CompatibleVersionUnit, 2);
                        break;

                    case ErrorNeedTodo.Ignore:
                        break;

                    default:
                        // Any value other than the three handled ones throws.
                        throw new ArgumentOutOfRangeException();
                }
            }), todo);
        }

        private void OnUnitError(UnitErrorMessage message)
        {
            HandleErrorNeedToDo(ErrorCenter.OnUnitError(message));
        }

        private void OnEngineMessage(EngineMessage message)
        {
            // Engine messages can arrive on any thread, so they are handled on the UI thread.
            UIHelper.RunInUIThread(new Action<EngineMessage>(msg =>
            {
                switch (msg.Type)
                {
                    case EngineMessageType.SimulatedRoomStart:
                        // The flag tells the view model whether the chat shown so far should be
                        // cleared, which is what a seek or restart needs.
                        Context.StartSeek(_needToDeleteChatMessage);
                        break;
                    case EngineMessageType.SimulatedRoomFinished:
                        // The room simulation has finished, so playback starts from position 0 and
                        // the engine is marked connected.
                        OnMediaInfo();
                        break;

                    case EngineMessageType.MediaInfo:
                        // The view model receives the engine's simulated snapshot before
                        // OnSyncMedia reads room info from the model.
                        Context.UpdateRoomSnapshot(Context.SimulatedRoomSnapshot());
                        OnSyncMedia();
                        break;
                    default:
                        break;
                }
            }), message);
        }

        private void UpdateState(UpdateMessage message)
        {
            // Only ProtoTuple payloads are handled; anything else is dropped.
            var tuple = message.Data1 as ProtoTuple;
            if (tuple == null)
            {
                return;
            }
            var proto = tuple.Proto;
            // View model updates run on the calling thread, while mask and UI work is marshalled
            // to the UI thread. Each case casts the proto to the type its command carries.
            switch (message.CommandType)
            {
                case CommandType.LargeRoomInfo:
                    UIHelper.RunInUIThread(OnRoomInfo);
                    break;
                case CommandType.LargeMemberShip:
                    Context.UpdateMembership((MembershipProto)proto);
                    UIHelper.RunInUIThread(new Action<MembershipProto>(OnMembership), (MembershipProto)proto);
                    break;
                case CommandType.LargeStartExercise:
                    {
                        // Exercise start and end are marked handled so the message is flagged as
                        // consumed here.
                        message.Handled = true;
                        OnStartExercise();
                        break;
                    }
                case CommandType.LargeEndExercise:
                    {
                        message.Handled = true;
                        OnEndExercise();
                        break;
                    }
                case CommandType.LargeStageInfo:
                    Context.InitStageInfo((StageInfoProto)proto);
                    break;
                case CommandType.LargeUpdateStage:
                    Context.UpdateStage((UpdateStageProto)proto);
                    break;
                case CommandType.LargeActiveStage:
                    Context.ActiveStage((ActiveStageProto)proto);
                    UIHelper.RunInUIThread(new Action<ActiveStageProto>(OnActiveStage), (ActiveStageProto)proto);
                    break;
                case CommandType.LargeRoomSnapshot:
                    Context.UpdateRoomSnapshot((RoomSnapshotProto)proto);
                    break;
            }
        }

        private void OnScroll(ScrolledMessage message)
        {
            try
            {
                // The chat ScrollViewer is reached through the template: the ListView's first
                // visual child is a Decorator, and that Decorator's first child is the
                // ScrollViewer.
                var listView = FindName("ChatMessagesListView") as ListView;
                if (listView == null)
                {
                    return;
                }

                var border = VisualTreeHelper.GetChild(listView, 0) as Decorator;
                if (border == null)
                {
                    return;
                }
                var scrollViewer = VisualTreeHelper.GetChild(border, 0) as ScrollViewer;
                // A reader at the bottom follows new messages; otherwise the new-message indicator
                // is raised and the position stays put.
                if (Context.ReplayAssist.IsChatListViewInBottom)
                {
                    scrollViewer?.ScrollToBottom();
                }
                else
                {
                    Context.ReplayAssist.HasNewMessage = true;
                }
            }
            catch (Exception ex)
            {
                // GetChild throws if the template has not been applied yet, so failures are only
                // logged.
                CommonLogger.Warn(Formatter3, ex.Message, ex.StackTrace, ex.InnerException?.Message);
            }
        }

        private void OnLoadingMessage(LoadingMessage message)
        {
            var styleHelper = ResourceHelper.FromResourceDictionary(Application.Current.Resources, "BusyIndicatorStyle");
            var stringHelper = ResourceHelper.FromResourceDictionary(Application.Current.Resources, "TutorStudentString");

            // Only keynote download progress affects this page: busy shows the keynote area
            // indicator and not busy hides it.
            if (message.Content == "DownloadKeynote")
            {
                if (message.IsBusy)
                {
                    UIHelper.RunInUIThread(() => TutorLoading.Show(KeynoteAreaContainer,
                        styleHelper.GetResource("BusyIndicatorStyle2") as Style,
                        stringHelper.GetResource("PdfLoading").ToString(), false));
                }
                else
                {
                    UIHelper.RunInUIThread(() => TutorLoading.Hide(KeynoteAreaContainer));
                }
            }
        }

        private void OnStartExercise()
        {
            var model = Context.DataModel as LessonRoomPageModel;
            var section = model?.KeynoteInfo.CurrentSection;
            // Paging buttons are enabled only for a quiz section whose role is Question.
            if (section?.Type == (int)SectionType.Quiz &&
                section.QuestionRole == (int)QuestionRole.Question)
            {
                var index =
                    section.Pages.ToList()
                        .FindIndex(page => page.Id == model.CurrentPageId);

                Context.IsExercise = true;
                // Example: with 3 pages and the current page at index 0, CanGoNext is true and
                // CanGoPrev is false. If the current page is not in the section, index is -1, so
                // prev is false and next is true for any non-empty section.
                Context.CanGoNext = index < section.Pages.Count() - 1;
                Context.CanGoPrev = index > 0;
            }
        }

        private void OnEndExercise()
        {
            Context.IsExercise = false;
        }

        private void OnActiveStage(ActiveStageProto proto)
        {
            var model = Context.DataModel as LessonRoomPageModel;
            if (model == null)
            {
                return;
            }
            // ElementAt throws when StageIndex is beyond the stage list.
            var stage = model.RoomInfo.StageInfo.ProtoData.Stage.ElementAt(proto.StageIndex);
            DisplayOrHideRecessMaskIfNeeded(stage);
        }

        private void OnMembership(MembershipProto proto)
        {
            // This cast throws on a model of another type, unlike the as-casts elsewhere; the null
            // check covers only a null DataModel.
            var model = (LessonRoomPageModel)Context.DataModel;
            if (model == null)
            {
                return;
            }

            // A StartTime greater than 0 counts as the class having started.
            var teacherInRoom = model.RoomInfo.Membership.TeacherInRoom;
            var classStarted = model.RoomInfo.StartTime > 0;
            DisplayOrHidePreClassMaskIfNeeded(model.RoomInfo.StartTime, teacherInRoom, classStarted);
        }

        private void OnRoomInfo()
        {
            var model = Context.DataModel as LessonRoomPageModel;
            if (model == null)
            {
                return;
            }

            var teacherInRoom = model.RoomInfo.Membership.TeacherInRoom;
            var classStarted = model.RoomInfo.StartTime > 0;
            DisplayOrHidePreClassMaskIfNeeded(model.RoomInfo.StartTime, teacherInRoom, classStarted);
            // The recess check runs only when the teacher is in the room and stage data has
            // arrived, using the active stage index.
            if (teacherInRoom && model.RoomInfo.StageInfo.ProtoData != null)
            {
                var stage = model.RoomInfo.StageInfo.ProtoData.Stage.ElementAt(model.RoomInfo.StageInfo.ActiveStageIndex);
                DisplayOrHideRecessMaskIfNeeded(stage);
            }
            var mainWindow = Application.Current.MainWindow as IMainWindow;
            if (mainWindow == null)
            {
                return;
            }
            // Room info has arrived, so the main window's top-level loading indicator is hidden.
            TutorLoading.Hide(mainWindow.GetTopContainer());
        }

        private void DisplayOrHidePreClassMaskIfNeeded(long startTime, bool teacherInRoom, bool classStarted)
        {
            // The mask is hidden only when the class has started and the teacher is present. With
            // StartTime 0 and the teacher in the room it still shows, with teacherInRoom true and
            // classStarted false.
            if (classStarted && teacherInRoom)
            {
                PreClassMask.Hide(PdfContentContainer);
            }
            else
            {
                PreClassMask.Show(PdfContentContainer, startTime, teacherInRoom, classStarted, Brushes.White);
            }
        }

        private void DisplayOrHideRecessMaskIfNeeded(StageProto proto)
        {
            switch (proto.Type)
            {
                case StageProto.StageType.RECESS:
                    {
                        // The countdown uses the replay engine's current position, not wall-clock
                        // time, so it follows seeks and speed changes.
                        var currentTime = Tutor.EngineWrapper.TutorEngineAdapter.GetCurrentNpt(EngineManager.GetEngine().LiveReplayEngine);
                        Mask.Show(PdfContentContainer, proto.EndTime, currentTime);
                        // A one-second handler keeps the recess text current. Any non-recess stage
                        // hides the mask and removes this handler.
                        TimerCenter.AddElapsedHandler(OneSecondInterval, OnReplayRecessElapsed);
                        break;
                    }

                default:
                    {
                        Mask.Hide(PdfContentContainer);
                        KillRecessTimer();
                        break;
                    }
            }
        }

        private void OnReplayRecessElapsed(object sender, System.Timers.ElapsedEventArgs elapsedEventArgs)
        {
            // Reads the replay position again on each tick so the recess text follows playback.
            long current = Tutor.EngineWrapper.TutorEngineAdapter.GetCurrentNpt(EngineManager.GetEngine().LiveReplayEngine);
            Mask.SetReplayRecessStringContent(current);
        }

        private void KillRecessTimer()
        {
            TimerCenter.RemoveElapsedHandler(OneSecondInterval, OnReplayRecessElapsed);
        }

        private void OnSyncMedia()
        {
            var mainWindow = Application.Current.MainWindow as IMainWindow;
            if (mainWindow == null)
            {
                return;
            }
            TutorLoading.Hide(mainWindow.GetTopContainer());
            // Polling starts here, so elapsed time is updated only after media is in sync.
            StartTimer();

            var model = Context.DataModel as LessonRoomPageModel;
            // A zero DeviceEngine means the volume control has not been bound yet. The first sync
            // binds it to the device engine and loads the speaker volume into the view model.
            if (VolumeControl.DeviceEngine == IntPtr.Zero)
            {
                var tuple = EngineManager.GetEngine();
                VolumeControl.DeviceEngine = tuple.LiveDeviceEngine;
                uint volume = 0;
                Tutor.EngineWrapper.TutorEngineAdapter.GetSpeakerVolume(tuple.LiveDeviceEngine, ref volume);
                Context.VolumeValue = volume;
            }

            if (model == null)
            {
                return;
            }

            var teacherInRoom = model.RoomInfo.Membership.TeacherInRoom;
            var classStarted = model.RoomInfo.StartTime > 0;
            DisplayOrHidePreClassMaskIfNeeded(model.RoomInfo.StartTime, teacherInRoom, classStarted);
            if (teacherInRoom && model.RoomInfo.StageInfo.ProtoData != null)
            {
                var stage = model.RoomInfo.StageInfo.ProtoData.Stage.ElementAt(model.RoomInfo.StageInfo.ActiveStageIndex);
                DisplayOrHideRecessMaskIfNeeded(stage);
            }

            // Re-enables the slider that OnSliderDragCompleted disabled while a seek was pending.
            ReplaySlider.IsEnabled = true;
        }

        private void OnMediaInfo()
        {
            var tuple = EngineManager.GetEngine();
            if (tuple == null)
            {
                return;
            }

            // Starts playback at position 0, and the error center is then told the engine is
            // connected.
            Tutor.EngineWrapper.TutorEngineAdapter.Play(tuple.LiveReplayEngine, 0);
            ErrorCenter.EngineConnected = true;
        }

        private void OnSliderDragStarted(object sender, RoutedEventArgs e)
        {
            // Polling stops while the thumb is dragged so position updates do not arrive during
            // the drag.
            StopTimer();
        }

        private void OnSliderDragCompleted(object sender, RoutedEventArgs e)
        {
            var slider = sender as Slider;
            if (slider == null)
            {
                return;
            }
            // The slider stays disabled until the next OnSyncMedia, so the user cannot start
            // another seek while one is in progress.
            slider.IsEnabled = false;
            StopTimer();
            // The slider value is passed to the engine as a replay time.
            SeekTo((long)slider.Value);
        }

        private void SeekTo(long time)
        {
            // A seek marks the chat for clearing, which StartSeek receives on the next
            // SimulatedRoomStart.
            _needToDeleteChatMessage = true;
            var styleHelper = ResourceHelper.FromResourceDictionary(Application.Current.Resources, "BusyIndicatorStyle");
            TutorLoading.Show(KeynoteAreaContainer,
                styleHelper.GetResource("BusyIndicatorStyle2") as Style, string.Empty, false);
            Tutor.EngineWrapper.TutorEngineAdapter.Seek(EngineManager.GetEngine().LiveReplayEngine, time);
        }

        private void OnPlayPaused(object sender, RoutedEventArgs e)
        {
            var toggleBtn = sender as ToggleButton;
            if (toggleBtn == null)
            {
                return;
            }

            var engineTuple = EngineManager.GetEngine();

            // A null IsChecked counts as checked, meaning play.
            if (toggleBtn.IsChecked ?? true)
            {
                // At or past the end, for example ElapsedTime 3600 with DurationTime 3600,
                // playback restarts from 0 and the chat is cleared. Otherwise it resumes and the
                // chat is kept.
                if (Context.ElapsedTime >= Context.DurationTime)
                {
                    _needToDeleteChatMessage = true;
                    SeekTo(0);
                    Tutor.EngineWrapper.TutorEngineAdapter.Play(engineTuple.LiveReplayEngine);
                }
                else
                {
                    _needToDeleteChatMessage = false;
                    Tutor.EngineWrapper.TutorEngineAdapter.Play(engineTuple.LiveReplayEngine);
                }
            }
            else
            {
                // Polling stops before pausing so the elapsed time stays where playback paused.
                StopTimer();
                Tutor.EngineWrapper.TutorEngineAdapter.Pause(engineTuple.LiveReplayEngine);
            }
        }

        private void CanvasOnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The keynote area is resized first, then the canvas model gets the canvas's actual
            // size, and strokes are rebuilt from the canvas model for that size.
            Context.PdfContent.InitKeynoteAreaSize(e.NewSize.Width, e.NewSize.Height);
            SetCavasSize();
            Context.Canvas.GetStrokesFromCanvasModel();
        }

        private void SetCavasSize()
        {
            Context.Canvas.CanvasWidth = Canvas.ActualWidth;
            Context.Canvas.CanvasHeight = Canvas.ActualHeight;
        }

        private void OnNextPage(object sender, RoutedEventArgs e)
        {
            if (!Context.CanGoNext)
            {
                return;
            }

            var model = Context.DataModel as LessonRoomPageModel;
            if (model == null)
            {
                return;
            }

            var section = model.KeynoteInfo.CurrentSection;
            var indexInList = section.Pages.ToList()
                                .FindIndex(page => page.Id == model.CurrentPageId);

            // Example: with 4 pages at index 2, nextIndex is 3, which is the last page, so
            // CanGoNext turns false. Leaving index 0 turns CanGoPrev on.
            var nextIndex = indexInList + 1;
            if (nextIndex == section.Pages.Count() - 1)
            {
                Context.CanGoNext = false;
            }

            if (indexInList == 0)
            {
                Context.CanGoPrev = true;
            }

            // The page is shown only when nextIndex is inside the section.
            if (nextIndex < section.Pages.Count())
            {
                var nextPageId = section.Pages.ToList().ElementAt(nextIndex).Id;
                Context.ShowPage(nextPageId);
            }
        }

        private void OnPrevPage(object sender, RoutedEventArgs e)
        {
            if (!Context.CanGoPrev)
            {
                return;
            }

            var model = Context.DataModel as LessonRoomPageModel;
            if (model == null)
            {
                return;
            }

            var section = model.KeynoteInfo.CurrentSection;
            var indexInList = section.Pages.ToList()
                                .FindIndex(page => page.Id == model.CurrentPageId);

            // Example: with 4 pages at index 1, prevIndex is 0, so CanGoPrev turns false. Leaving
            // the last page (index 3) turns CanGoNext on.
            var prevIndex = indexInList - 1;
            if (prevIndex == 0)
            {
                Context.CanGoPrev = false;
            }

            if (indexInList == section.Pages.Count() - 1)
            {
                Context.CanGoNext = true;
            }

            // A prevIndex of -1 shows no page.
            if (prevIndex >= 0)
            {
                var prevPageId = section.Pages.ToList().ElementAt(prevIndex).Id;
                Context.ShowPage(prevPageId);
            }
        }

        private void NavigatedToAboutUs(object sender, RoutedEventArgs e)
        {
            var mainVm = (Application.Current.MainWindow as IMainWindow).GetMainViewModel();
            // Opening About clears the red point in the main view model and on this page.
            mainVm.SetNeedDisplayRedPoint(false);
            Context.NeedDisplayRedPoint = false;
            {
                var aboutWindow = new AboutWindow();
                aboutWindow.SetUpdateAvailable(mainVm.GetUpdateAvailable());
                // ShowDialog blocks until the window closes, so the window receives version
                // updates only while it is open.
                UpdateInfoHelper.VersionUpdate += aboutWindow.VersionChanged;
                aboutWindow.Owner = Application.Current.MainWindow;
                aboutWindow.ShowDialog();
                UpdateInfoHelper.VersionUpdate -= aboutWindow.VersionChanged;
            }
        }

        private void OnChatListViewScroll(object sender, RoutedEventArgs e)
        {
            var args = e as ScrollChangedEventArgs;
            if (args == null)
            {
                return;
            }

            if (!((sender as ListView)?.Items.Count > 0))
            {
                return;
            }

            // Bottom means the content ends inside the viewport; for example, extent 1000,
            // viewport 300 and offset 700 count as bottom.
            var isBottom = args.ExtentHeight <= args.VerticalOffset + args.ViewportHeight;

            if (isBottom)
            {
                // When RequestNextPage returns false, the list is treated as settled at the
                // bottom: the new-message flag clears and new messages may be appended again.
                var pullDownToRequest = Context.ReplayAssist.Messages.RequestNextPage();
                if (!pullDownToRequest)
                {
                    Context.ReplayAssist.HasNewMessage = false;
                    Context.ReplayAssist.IsChatListViewInBottom = true;
                    Context.ReplayAssist.Messages.CanAddToCollection = true;
                }
            }
            else
            {
                // Away from the bottom, appending pauses, and within 50 px of the top the previous
                // page is requested.
                Context.ReplayAssist.Messages.CanAddToCollection = false;
                Context.ReplayAssist.IsChatListViewInBottom = false;

                if (args.VerticalOffset < 50.0)
                {
                    Context.ReplayAssist.Messages.RequestPrePage();
                }
            }
        }

        private void OnRequestPerPage()
        {
            var sum = Context.ReplayAssist.Messages.Count;
            var pageSize = Context.ReplayAssist.Messages.PageSize;
            var listView = FindName("ChatMessagesListView") as ListView;
            if (listView == null)
            {
                return;
            }

            var border = VisualTreeHelper.GetChild(listView, 0) as Decorator;
            if (border == null)
            {
                return;
            }
            var scrollViewer = VisualTreeHelper.GetChild(border, 0) as ScrollViewer;
            // Scrolls to the pageSize/sum share of the extent, so the previous view stays close to
            // where it was. For example, extent 2000, pageSize 20 and 100 messages give offset
            // 400.
            scrollViewer?.ScrollToVerticalOffset(scrollViewer.ExtentHeight * pageSize / sum);
        }

        private void OnSpeedButtonClick(object sender, RoutedEventArgs e)
        {
            // Toggles the tracked state and applies it to the popup.
            _speedPopupOpen = !_speedPopupOpen;
            SpeedPopup.IsOpen = _speedPopupOpen;
        }

        private void OnSpeedPopupClosed(object sender, EventArgs e)
        {
            // When the popup closes because the speed button was pressed, the flag is left set so
            // the button's click toggles it to false instead of reopening the popup.
            if (SpeedButton.IsPressed)
            {
                return;
            }

            _speedPopupOpen = false;
        }

        private void OnPlaySpeedChanged(object sender, RoutedEventArgs e)
        {
            FrogHelper.AddFrogItem(StudentFrog.LessonOnlinePlayback.Click("speedPlay"));
            try
            {
                var model = Context.DataModel;
                var senderBtn = sender as Button;
                if (senderBtn == null)
                {
                    return;
                }

                var speedContent = senderBtn.Content as string;
                // The invariant culture makes the decimal point parse the same in every locale.
                // Missing content or bad text throws, and the exception is logged below.
                var speed = double.Parse(speedContent.Substring(0, speedContent.Length - 1), CultureInfo.InvariantCulture);
                var newValue = _speeds.IndexOf(speed);

                // An unknown speed or the current speed leaves everything unchanged, including the
                // open popup.
                if (newValue == -1 || _curSpeedIndex == newValue)
                {
                    return;
                }

                CurSpeedIndex = newValue;
                Context.SetPlaySpeed((float)_speeds[newValue]);

                SpeedPopup.IsOpen = false;
            }
            catch (Exception ex)
            {
                CommonLogger.Error("Dispose  -exception: {0}, stack: {1}, more info:{2}", ex.Message, ex.StackTrace,
                    ex.InnerException?.Message);
            }
        }

        /// <summary>
        /// Returns true only when it closed the popup.
        /// </summary>
        private bool OnPlaySpeedButtonKillFocus()
        {
            // true == UI changed.
            var ret = _speedPopupOpen;

            if (_speedPopupOpen)
            {
                _speedPopupOpen = false;
                SpeedPopup.IsOpen = _speedPopupOpen;
            }

            return ret;
        }

        #region ToolLayer Interface

        public bool OnPageKillFocus()
        {
            // The volume control is checked first; if it reports a change, the speed popup is not
            // checked.
            return VolumeControl.OnVolumeControlKillFocus()
                || OnPlaySpeedButtonKillFocus();
        }

        #endregion ToolLayer Interface

        #region ILogicPage

        public void SetBroken(bool broken)
        {
            // The flag is forwarded to the view model's unit manager.
            Context.UnitManager.Broken = broken;
        }

        public bool HitTest(Point pt)
        {
            // Always reports that the point is not on this page.
            return false;
        }

        // The error center's toasts and message boxes, on this page.
        public void ShowToast(string content, bool autoHide = true)
        {
            // Toasts may be requested from any thread, so they are marshalled to the UI thread and
            // shown in ToastContainer.
            UIHelper.RunInUIThread(() => TutorToastMessage.Show(ToastContainer, content, autoHide));
        }

        public void HideToast()
        {
            UIHelper.RunInUIThread(() => TutorToastMessage.Hide(ToastContainer));
        }

        public MessageBoxResult ShowMessageBox(string content, string title = "", string leftBtnContent = "",
            string rightBtnContent = "", Action leftBtnAction = null, Action rightBtnAction = null,
            TutorMessageBoxType type = TutorMessageBoxType.Ok, TutorMessageBoxPriority priority = TutorMessageBoxPriority.Normal)
        {
            // Dispatcher.Invoke blocks the caller until the box closes and returns its result. The
            // page's window owns the box.
            return (MessageBoxResult)GalaSoft.MvvmLight.Threading.DispatcherHelper.UIDispatcher.Invoke(new Func<MessageBoxResult>(() =>
                TutorMessageBox.Show(Window.GetWindow(this), content, title, leftBtnContent, rightBtnContent,
                    leftBtnAction, rightBtnAction, type, priority)));
        }

        /// <summary>
        /// Undoes OnPageLoaded's setup: it reports the session duration in seconds, releases the
        /// keep-awake request, unregisters each handler, stops both timers and finally cleans up
        /// the view model.
        /// </summary>
        public void Cleanup()
        {
            StudentFrog.FrogDuration durStorage = StudentFrog.LessonOnlinePlayback.Duration("duration");
            durStorage.End();
            FrogHelper.AddFrogItem(durStorage.URL(), durStorage.InSecond());

            Kernel32Api.EnableConstantDisplayAndPower(false);
            Messenger.Default.Unregister<UnitErrorMessage>(this, OnUnitError);
            Messenger.Default.Unregister<EngineMessage>(this, OnEngineMessage);
            Messenger.Default.Unregister<UpdateMessage>(this, UpdateState);
            Messenger.Default.Unregister<ScrolledMessage>(this, OnScroll);
            Messenger.Default.Unregister<LoadingMessage>(this, OnLoadingMessage);
            Messenger.Default.Unregister<EngineErrorMessage>(this, OnEngineError);
            KillRecessTimer();
            StopTimer();

            Context.Cleanup();
        }

        #endregion ILogicPage

        /// <summary>
        /// Runs on each poll tick and marshals to the UI thread. Does nothing if the engine is
        /// gone.
        /// </summary>
        public void UpdateElapsedTime(object sender, EventArgs e)
        {
            UIHelper.RunInUIThread(() =>
            {
                var tuple = EngineManager.GetEngine();
                if (tuple == null)
                {
                    return;
                }

                Context.ElapsedTime = Tutor.EngineWrapper.TutorEngineAdapter.GetCurrentNpt(tuple.LiveReplayEngine);

                // On reaching the duration, the play button is unchecked, polling stops and the
                // engine pauses, so the next play press restarts from 0.
                if (Context.ElapsedTime >= Context.DurationTime)
                {
                    PlayPausedButton.IsChecked = false;
                    StopTimer();
                    Tutor.EngineWrapper.TutorEngineAdapter.Pause(tuple.LiveReplayEngine);
                }
            });
        }

        public void StartTimer()
        {
            // Started only from OnSyncMedia.
            _timer.Start();
        }

        public void StopTimer()
        {
            // Called on seek, drag, pause, replay failure, reaching the end and cleanup.
            _timer.Stop();
        }
    }
}
