/*
 * Runs the student's live lesson page for one episode. It builds the page view model, subscribes
 * to seven app-wide Messenger message types on load, and drops them again in Cleanup when the page
 * unloads. Room updates, engine notices and unit errors arrive as messages and go to handlers that
 * show or hide the pre-class and recess masks, the ring, loading indicators and the exercise
 * option and statistics panels over the slide area. Errors pass through an ErrorCenter, whose
 * ignore, go-back or reconnect verdict HandleErrorNeedToDo carries out on the UI thread. The chat
 * code keeps the list at the bottom or at a saved offset, pages messages in, throttles student
 * messages and opens ban or unban pop-ups.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using GalaSoft.MvvmLight.Messaging;
using Tutor.Logic.Chat;
using Tutor.Logic.Frog;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.Logic.View;
using Tutor.Student.Logic.Unit;
using Tutor.Student.MVVM.Control;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.MVVM.Model;
using Tutor.Student.MVVM.SubViewModel;
using TutorEngineAdapter.sylafen;
using Tutor.Student.MVVM.ViewModel;
using Tutor.UI.Control;
using Tutor.UI.View;
using Tutor.Student.Logic.Model;
using Tutor.Student.Const;
using Tutor.Foundation.json;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.LectureProto;
using Tutor.Foundation.Proto.LargeProto;
using System.Collections.Generic;
using Tutor.Foundation.Data.Engine;
using Tutor.Foundation.Util;
using Tutor.Foundation.NativeApi;
using Tutor.Foundation.Chat;
using Tutor.Foundation.Service;
using Tutor.Logic.ViewModel;
using Tutor.Logic.RealTimeLog;
using Tutor.Logic.Unit;
using Xceed.Wpf.Toolkit;
using static Tutor.Foundation.Util.Logger;
using Control = System.Windows.Controls.Control;
using Path = System.IO.Path;
using PreClassMask = Tutor.UI.Control.PreClassMask;
using UserType = Tutor.Foundation.Json.UserType;
using RecessMask = Tutor.UI.Control.RecessMask;

namespace Tutor.Student.MVVM.View
{
    /// <summary>
    /// LessonLivePage.xaml 的交互逻辑
    /// </summary>
    public partial class LessonLivePage : Page, ILogicPage, IToastService, IMessageBoxService
    {
        /// <summary>
        /// View model built in the constructor from the episode. Handlers read the room state
        /// through its DataModel, cast to LessonRoomPageModel, and most of them return early when
        /// that cast gives null.
        /// </summary>
        private LessonLivePageViewModel Context { get; set; }

        /// <summary>
        /// Native host for the teacher's video. OnEngineConnected creates it, places it as the
        /// child of TeacherVideoHost and hands its handle to the engine as the render target.
        /// </summary>
        private VideoWindowHost VideoWindow { get; set; }
        /// <summary>
        /// Created in OnPageLoaded. It turns engine, QoS, reconnect and unit errors into an
        /// ErrorNeedTodo, which HandleErrorNeedToDo then acts on. OnEngineConnected sets its
        /// EngineConnected flag once engine setup has finished.
        /// </summary>
        private ErrorCenter ErrorCenter { get; set; }
        /// <summary>
        /// Holds the single ban or unban pop-up on screen. ShowPopup closes the previous one before
        /// replacing it. ScrollChatListViewToBottomIfNeeded holds back auto-scrolling while this
        /// pop-up is open with a button inside.
        /// </summary>
        private Popup _popup;
        /// <summary>
        /// Recess overlay reused across stage changes. It is shown over the slide area with the
        /// stage end time and refreshed by the recess timer handler.
        /// </summary>
        private RecessMask Mask = new RecessMask();
        /// <summary>
        /// Period, in milliseconds, of the recess text refresh. The same value is passed when
        /// adding the handler and when removing it in KillRecessTimer.
        /// </summary>
        private double OneSecondInterval = 1000;
        /// <summary>
        /// While true, SelectorOnSelectionChanged skips its tab handling for one selection change
        /// and then clears the flag.
        /// </summary>
        private bool _firstTabControlnSelectionChanged;

        /// <summary>
        /// Records whether the chat list was at the bottom when the ban tab was selected. When the
        /// chat tab is selected again, this value decides whether to scroll down. It starts true,
        /// so the first return to chat scrolls to the bottom.
        /// </summary>
        private bool _isChatListInTheBottom = true;
        /// <summary>
        /// Vertical offset of a chat list, saved in UnLoaded. OnLoaded restores it when the list
        /// was not at the bottom, so the reading position survives the list being unloaded and
        /// loaded again.
        /// </summary>
        private double _currentOffset;

        /// <summary>
        /// Only builds the view model and sets the data context. All room wiring, message
        /// subscriptions and unit entry wait for OnPageLoaded.
        /// </summary>
        public LessonLivePage(EpisodeDetailVO episode)
        {
            InitializeComponent();

            Context = new LessonLivePageViewModel(episode);
            DataContext = Context;
        }

        /// <summary>
        /// Starts the live session. It records the display event, starts the duration that Cleanup
        /// ends, keeps the display awake, subscribes the message handlers and enters the server
        /// content unit, whose results come back later as messages. It then copies the title,
        /// back-navigation state and red point to or from the main view model, creates the error
        /// center and, for students, restricts the chat box.
        /// </summary>
        private void OnPageLoaded(object sender, RoutedEventArgs e)
        {
            // The duration started on the next line is ended and recorded in Cleanup under the
            // same name.
            FrogHelper.AddFrogItem(StudentFrog.LessonLive.Event("display"));
            StudentFrog.LessonLive.Duration("duration").Start();
            // Turned off again in Cleanup, so the two calls bracket the page's lifetime.
            Kernel32Api.EnableConstantDisplayAndPower(true);
            var model = Context.DataModel as LessonRoomPageModel;
            var assist = Context.LiveAssist;
            // OnRequestPerPage runs whenever the message collection signals that a page of
            // messages was added, and adjusts the scroll position.
            assist.Messages.PerPageDelegate += OnRequestPerPage;
            // Each registration here has a matching Unregister in Cleanup. A handler added here
            // without one would keep receiving messages after the page has gone.
            Messenger.Default.Register<UpdateMessage>(this, OnUpdateMessage);
            Messenger.Default.Register<UnitErrorMessage>(this, OnUnitError);
            Messenger.Default.Register<EngineErrorMessage>(this, OnEngineError);
            Messenger.Default.Register<EngineMessage>(this, OnEngineMessage);
            Messenger.Default.Register<HttpMessage>(this, OnComplete);
            Messenger.Default.Register<ScrolledMessage>(this, OnScroll);
            Messenger.Default.Register<LoadingMessage>(this, OnLoadingMessage);

            // Precondition: DataModel is a LessonRoomPageModel at load time, because the episode
            // name and id are read from it without a null check.
            Context.EpisodeTitle = model.EpisodeDetail.Name;
            // Entering ServerContentUnit starts loading the room. If that fails, OnUnitError logs
            // an enter-room warning for this unit id. A ReConnect verdict enters the same unit
            // again.
            Context.UnitManager.Enter(model.EpisodeDetail.Id, UnitId.ServerContentUnit);
            var mainViewmodel = (System.Windows.Application.Current.MainWindow as IMainWindow).GetMainViewModel();
            // Passes this page's CanGoBack to the main view model, so the main window's back state
            // matches the navigation history.
            mainViewmodel.SetCanGoback(NavigationService.CanGoBack);
            mainViewmodel.SetEpisodeTitle(model.EpisodeDetail.Name);

            MenuList.ClickAboutUs += NavigatedToAboutUs;
            var resHelper = ResourceHelper.FromResourceDictionary(Application.Current.Resources, "ErrorMessageString");
            var mainWindow = System.Windows.Application.Current.MainWindow;
            var topContainer = (mainWindow as IMainWindow).GetTopContainer();
            // The page itself is passed twice, because it implements both IToastService and
            // IMessageBoxService at the end of this class.
            ErrorCenter = new StudentErrorCenter(this, this);

            // role stays null when the model is missing, and null never equals UserType.Student,
            // so only a known student gets the restricted chat box.
            var role = model?.EpisodeDetail.RoomKey.UserType;
            if (role == UserType.Student)
            {
                // Students get a 50-character limit and no context menu. TextBoxPreviewExecuted
                // also blocks copy, cut and paste. Because that handler hooks command routing, it
                // catches keyboard shortcuts as well as menu clicks.
                ChatMessageTextBox.MaxLength = 50;
                ChatMessageTextBox.ContextMenu = null;
                ChatMessageTextBox.AddHandler(CommandManager.PreviewExecutedEvent,
                                              new ExecutedRoutedEventHandler(TextBoxPreviewExecuted));
            }

            var styleHelper = ResourceHelper.FromResourceDictionary(Application.Current.Resources, "BusyIndicatorStyle");
            var stringHelper = ResourceHelper.FromResourceDictionary(Application.Current.Resources, "TutorStudentString");
            // The slide-area loading indicator starts visible with the PDF loading text. A
            // DownloadKeynote LoadingMessage with IsBusy false hides it again in OnLoadingMessage.
            TutorLoading.Show(
                KeynoteAreaContainer,
                styleHelper.GetResource("BusyIndicatorStyle2") as Style,
                stringHelper.GetResource("PdfLoading").ToString(),
                false);
            // Hides the indicator on the main window's top container. OnRoomInfo hides the same
            // indicator again when room info arrives.
            TutorLoading.Hide((System.Windows.Application.Current.MainWindow as IMainWindow).GetTopContainer());

            // The red point state is copied once here. NavigatedToAboutUs clears both this copy
            // and the main view model's.
            Context.NeedDisplayRedPoint = mainViewmodel.GetNeedDisplayRedPoint();
        }

        /// <summary>
        /// Marking these three commands handled in the preview phase stops the TextBox from running
        /// its built-in clipboard handling. Other commands, such as Undo, still pass through.
        /// </summary>
        private void TextBoxPreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if ((e.Command == ApplicationCommands.Copy) || (e.Command == ApplicationCommands.Cut) || (e.Command == ApplicationCommands.Paste))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Cleanup runs on unload, so message handlers, the recess refresh and the view model stop
        /// together with the page.
        /// </summary>
        private void OnPageUnloaded(object sender, RoutedEventArgs e)
        {
            Cleanup();
        }

        /// <summary>
        /// Room updates carry a ProtoTuple in Data1; any other payload is ignored. Each case casts
        /// Proto to the type its command implies, so the sender must pair each command with its
        /// matching proto. A mismatch throws InvalidCastException here.
        /// </summary>
        private void OnUpdateMessage(UpdateMessage message)
        {
            var tuple = message.Data1 as ProtoTuple;
            if (tuple == null)
            {
                return;
            }
            var protoData = tuple.Proto;
            var command = message.CommandType;
            switch (command)
            {
                case CommandType.LargeStartExercise:
                    OnStartExercise((StartExerciseProto)protoData);
                    break;
                case CommandType.LargeEndExercise:
                    OnEndExercise((EndExerciseProto)protoData);
                    break;
                case CommandType.LargeExerciseStatistics:
                    OnExerciseStatistics();
                    break;
                case CommandType.LargePageTo:
                    OnPageTo();
                    break;
                case CommandType.LargeMemberShip:
                    OnMemberShip();
                    break;
                case CommandType.LargeActiveStage:
                    OnActiveStage((ActiveStageProto)protoData);
                    break;
                case CommandType.LargeUpdateStage:
                    OnUpdateStage((UpdateStageProto)protoData);
                    break;
                case CommandType.LargeServerNotify:
                    OnServerNotify((ServerNotifyProto)protoData);
                    break;
                case CommandType.LargeRoomInfo:
                    OnRoomInfo();
                    break;
                case CommandType.LargeStartClass:
                    OnStartClass();
                    break;
                case CommandType.LargeEndClass:
                    // End of class only leaves the page when the room has no stage list, meaning
                    // no RoomInfo yet or a stage count that is null or 0. With stages present,
                    // leaving is driven by OnActiveStage reaching a POSTCLASS stage. For example,
                    // a room with three stages ignores this command.
                    var m = Context.DataModel as LessonRoomPageModel;
                    if (m != null
                        && (m.RoomInfo == null
                            || !(m.RoomInfo.StageInfo?.ProtoData?.Stage?.Count > 0)))
                    {
                        OnEndClass();
                    }
                    break;
            }
        }

        /// <summary>
        /// Carries out the error center's verdict on the UI thread, so callers on any thread can
        /// use it. Ignore does nothing. Goback leaves only when there is history to return to.
        /// ReConnect shows the indicator and re-enters the room. Any other value throws
        /// ArgumentOutOfRangeException inside the queued action.
        /// </summary>
        private void HandleErrorNeedToDo(ErrorNeedTodo todo)
        {
            Tutor.Logic.ViewModel.UIHelper.RunInUIThread(new Action<ErrorNeedTodo>(_todo =>
            {
                var mainwindow = Application.Current.MainWindow;
                var styleHelper = ResourceHelper.FromResourceDictionary(Application.Current.Resources, "BusyIndicatorStyle");
                var model = Context.DataModel as LessonRoomPageModel;
                switch (_todo)
                {
                    case ErrorNeedTodo.Ignore:
                        break;
                    case ErrorNeedTodo.Goback:
                        {
                            // Without back history the page stays, and the unit manager is not
                            // marked broken.
                            if (!NavigationService.CanGoBack)
                            {
                                break;
                            }
                            // Marks the unit manager broken before leaving. OnEndClass follows the
                            // same order.
                            SetBroken(true);
                            NavigationService?.GoBack();
                            break;
                        }
                    // Reconnecting shows the slide loading indicator and enters the room
                    // again; with no model the indicator stays up and no entry starts.
                    case ErrorNeedTodo.ReConnect:
                        {
                            TutorLoading.Show(KeynoteAreaContainer, styleHelper.GetResource("BusyIndicatorStyle2") as Style, string.Empty, false);
                            if (model == null)
                            {
                                break;
                            }
                            Context.UnitManager.Enter(model.EpisodeDetail.Id, UnitId.ServerContentUnit);
                            break;
                        }
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }), todo);
        }

        /// <summary>
        /// QoS checks need the current user id and the teacher id, so without a room model the
        /// message is dropped. Otherwise the verdict goes through HandleErrorNeedToDo like the
        /// other error paths.
        /// </summary>
        private void OnEngineQos(EngineMessage message)
        {
            var model = Context.DataModel as LessonRoomPageModel;
            if (model == null)
            {
                return;
            }
            var todo = ErrorCenter.OnEngineQos(message, model.EpisodeDetail.Ticket.User.Id, model.EpisodeDetail.Teacher.Id);
            HandleErrorNeedToDo(todo);
        }

        /// <summary>
        /// Connecting, connected, slow and failed reconnect notices all share this path. The error
        /// center decides which ErrorNeedTodo each one yields.
        /// </summary>
        private void OnEngineReconnect(EngineMessage message)
        {
            var todo = ErrorCenter.OnEngineReconnect(message);
            HandleErrorNeedToDo(todo);
        }

        /// <summary>
        /// A failure of ServerContentUnit, the unit entered on load and on reconnect, is also
        /// logged as an enter-room warning with the message data as the error text. Data is cast to
        /// string, so for this unit it must be a string or null.
        /// </summary>
        private void OnUnitError(UnitErrorMessage message)
        {
            if (message.UnitId == UnitId.ServerContentUnit)
            {
                RealTimeLogger.LogEvent(
                    string.Format("{0}{1}", StudentRealTimeLog.LessonEventPrefix, StudentRealTimeLog.EnterRoom),
                    null,
                    new Dictionary<string, string> { { "engineList", "error" }, { "error", (string)message.Data } },
                    RealTimeLogLevel.Warning);
            }
            var todo = ErrorCenter.OnUnitError(message);
            HandleErrorNeedToDo(todo);
        }

        /// <summary>
        /// Engine creation and login failures stop the view model's timer and destroy the engine
        /// before the exit-room warning is logged. Other codes leave the engine running. The logged
        /// code is the numeric error code followed directly by the sub code, so code 12 with sub
        /// code 3 is logged as "123". The episode id falls back to 0 without a model.
        /// </summary>
        private void OnEngineError(EngineErrorMessage message)
        {
            if (message.ErrorCode == CombineErrorCode.CreateEngineFailed || message.ErrorCode == CombineErrorCode.LoginError)
            {
                Context?.KillTimer();
                Context?.DestroyEngine();
            }
            RealTimeLogger.LogEvent(
                string.Format("{0}{1}", StudentRealTimeLog.LessonEventPrefix, StudentRealTimeLog.ExitRoom),
                null,
                new Dictionary<string, string> { { "errorCode", string.Format("{0}{1}", (int)message.ErrorCode, message.SubCode) } },
                RealTimeLogLevel.Warning);
            var todo = ErrorCenter.OnEngineError(message, (Context.DataModel as LessonRoomPageModel)?.EpisodeDetail.Id ?? 0);
            HandleErrorNeedToDo(todo);
        }

        /// <summary>
        /// Routes engine notices to their handlers. Any EngineMessageType not listed here is
        /// ignored.
        /// </summary>
        private void OnEngineMessage(EngineMessage message)
        {
            switch (message.Type)
            {
                case EngineMessageType.BellPlayEnded:
                    OnBellPlayEnded();
                    break;
                case EngineMessageType.EngineConnected:
                    OnEngineConnected();
                    break;
                case EngineMessageType.EngineQos:
                    OnEngineQos(message);
                    break;
                case EngineMessageType.EngineTcpConnecting:
                case EngineMessageType.ReconnectFailed:
                case EngineMessageType.ReconnectSlow:
                case EngineMessageType.EngineTcpConnected:
                    OnEngineReconnect(message);
                    break;
            }
        }

        /// <summary>
        /// Sets up playback once the engine connects. A native host sized like TeacherVideoHost
        /// becomes the teacher's render window, and its Loaded event sets VideoRenderWindowReady on
        /// LiveAssist. Then the teacher's audio is received, the volume control is tied to the live
        /// device engine with the current speaker volume, and the teacher input timer is
        /// registered.
        /// </summary>
        private void OnEngineConnected()
        {
            // A new host replaces any earlier one on every connect notice, so each connection gets
            // its own render window.
            VideoWindow = new VideoWindowHost(TeacherVideoHost.Height, TeacherVideoHost.Width);
            TeacherVideoHost.Child = VideoWindow;
            VideoWindow.Loaded += (o, args) =>
            {
                CommonLogger.Info("video render window ready");
                Context.LiveAssist.VideoRenderWindowReady.Set();
            };
            TutorLiveEngineCenter.SetupVideoRenderWindow(true, IntPtr.Zero, VideoWindow.Handle);
            var model = Context.DataModel as LessonRoomPageModel;
            // Everything below needs the room model. Without one, the render window is set up but
            // no audio, volume or input timer starts, and EngineConnected stays unchanged.
            if (model == null)
            {
                return;
            }
            TutorLiveEngineCenter.AudioStartReceive(model.EpisodeDetail.Teacher.Id);

            var tuple = EngineWrapper.EngineManager.GetEngine();
            VolumeControl.DeviceEngine = tuple.LiveDeviceEngine;
            // Starts at 0 and is filled by reference from the engine, then shown on the volume
            // control.
            uint currentVolume = 0;
            EngineWrapper.TutorEngineAdapter.GetSpeakerVolume(tuple.LiveDeviceEngine, ref currentVolume);
            VolumeControl.VolumeValue = currentVolume;

            Context.LiveAssist.RegTeacherInputTimer();

            // Set only after the setup above has finished.
            ErrorCenter.EngineConnected = true;
        }

        /// <summary>
        /// BellPlayEnded will be called after the play bell period is passed.
        /// Hide the Ring container.
        /// </summary>
        private void OnBellPlayEnded()
        {
           Tutor.Student.MVVM.Control.Ring.Hide(RingContainer);
        }

        /// <summary>
        /// On every resize, the keynote area gets the new size first. Then the canvas size is
        /// copied to the view model, and only after that are the strokes rebuilt from the canvas
        /// model, so they are laid out against the new dimensions.
        /// </summary>
        private void CanvasOnSizeChanged(object sender, SizeChangedEventArgs sizeChangedEventArgs)
        {
            Context.PdfContent.InitKeynoteAreaSize(sizeChangedEventArgs.NewSize.Width, sizeChangedEventArgs.NewSize.Height);

            SetCavasSize();

            Context.Canvas.GetStrokesFromCanvasModel();
        }

        /// <summary>
        /// Uses ActualWidth and ActualHeight, which give the canvas's laid-out size at the moment
        /// of the call.
        /// </summary>
        private void SetCavasSize()
        {
            Context.Canvas.CanvasWidth = Canvas.ActualWidth;
            Context.Canvas.CanvasHeight = Canvas.ActualHeight;
        }

        /// <summary>
        /// Marks every statistics entry for the started question as running, with status 1 and the
        /// server start time. It then shows the option panel when the current question is loaded.
        /// Otherwise it asks QuestionsUnit to fetch questions for the keynote's question sections.
        /// </summary>
        private void OnStartExercise(StartExerciseProto proto)
        {
            if (proto == null)
            {
                CommonLogger.Warn("can not start exercise.");
                return;
            }
            var model = Context.DataModel as LessonRoomPageModel;
            if (model == null)
            {
                return;
            }

            // RoomInfo is read without a null check, so a start command has to arrive after room
            // info is loaded.
            foreach (var stat in model.RoomInfo.ExerciseStatistics.Where(stat => stat.QuestionId == proto.QuestionId))
            {
                stat.StartTime = proto.StartTime;
                stat.Status = 1;
            }

            // The panel is for the question of the current keynote section, found by
            // CurrentQuestionId, while the statistics above follow proto.QuestionId.
            var question = model.Questions?.FirstOrDefault(q => q.Id == model.KeynoteInfo.CurrentQuestionId);
            if (model.Questions == null || question == null)
            {
                CommonLogger.Warn("没有questions");

                // Collects every section in the keynote with role 4 and type 8, not just the
                // current one. For example, two such sections with question ids 11 and 12 give
                // [11, 12]. An empty list skips the unit entry.
                var _questionIds =
                    model.KeynoteInfo.GetSections()
                         .Where(section => section.QuestionRole == 4 && section.Type == 8)
                         .Select(section => section.QuestionId).ToList();
                if (_questionIds.Any())
                {
                    Context.UnitManager.Enter(model.KeynoteInfo.Id, UnitId.QuestionsUnit, _questionIds);
                }
                return;
            }
            OnShowExerciseOption();
        }

        /// <summary>
        /// Both exercise panels are removed before the null check, so even an end command without a
        /// proto clears them. Statistics for the question then get status 2, with the end time
        /// stored in StartTime. Clearing InExercise lets the pre-class mask logic run normally
        /// again.
        /// </summary>
        private void OnEndExercise(EndExerciseProto proto)
        {
            ExerciseOptionContainer.Children.Clear();
            ExercisestaisticsContainer.Children.Clear();
            if (proto == null)
            {
                CommonLogger.Warn("can not end exercise.");
                return;
            }
            var model = Context.DataModel as LessonRoomPageModel;
            if (model == null)
            {
                return;
            }
            foreach (var stat in model.RoomInfo.ExerciseStatistics.Where(stat => stat.QuestionId == proto.QuestionId))
            {
                stat.StartTime = proto.EndTime;
                stat.Status = 2;
            }

            Context.LiveAssist.InExercise = false;
        }

        /// <summary>
        /// Only refreshes a statistics panel that is already shown; with no child, or more than
        /// one, nothing happens. It pushes the room's statistics for the current question into the
        /// existing control, together with the user's answer (null when there is no Exercise or no
        /// matching answer), the user id, the rank and the user count.
        /// </summary>
        private void OnExerciseStatistics()
        {
            if (ExercisestaisticsContainer.Children.Count != 1)
            {
                return;
            }
            var control = ExercisestaisticsContainer.Children[0] as ExerciseStatisticsControl;
            var model = Context.DataModel as LessonRoomPageModel;
            if (model == null || control == null)
            {
                return;
            }

            var userAnswer =
                model.Exercise?.UserAnswers?.Values.FirstOrDefault(
                    exec => exec.QuestionId == model.KeynoteInfo.CurrentQuestionId);
            control.Context.UpdateExerciseStatistics(
                    model.RoomInfo.GetExerciseStatistic(model.KeynoteInfo.CurrentQuestionId),
                    userAnswer?.Answer, model.EpisodeDetail.Ticket.User.Id, model.AnswerRank);
            control.Context.TotalUserCount = Context.UserCount;
        }

        /// <summary>
        /// A finished answer submission adds the statistics panel. A finished ExerciseUnit load
        /// builds the option panel on the UI thread. Completions of other units are ignored.
        /// </summary>
        private void OnComplete(BaseMessage message)
        {
            switch (message.UnitId)
            {
                case UnitId.SubmitAnswerUnit:
                    OnSubmitAnswer();
                    break;
                case UnitId.ExerciseUnit:
                    Tutor.Logic.ViewModel.UIHelper.RunInUIThread(new Action(OnShowExerciseOption));
                    break;
            }
        }

        /// <summary>
        /// Builds the answer panel for the current section. It stops when the section is not type 8
        /// with role 4, when the statistics status is 2 or 0, or when the question is not loaded. A
        /// missing statistics entry leaves startTime at 0 and does not block the panel. Afterwards
        /// the page counts as in an exercise and the pre-class mask is hidden.
        /// </summary>
        private void OnShowExerciseOption()
        {
            var model = Context.DataModel as LessonRoomPageModel;
            if (model == null)
            {
                return;
            }
            var section = model.KeynoteInfo.CurrentSection;
            if (section.Type != 8 || section.QuestionRole != 4)
            {
                CommonLogger.Warn("没有找到question");
                return;
            }
            var stat = model.RoomInfo.ExerciseStatistics
                            .FirstOrDefault(s => s.QuestionId == model.KeynoteInfo.CurrentQuestionId);

            if (stat == null)
            {
                CommonLogger.Warn("没有测验统计信息");
            }

            var startTime = 0L;
            if (stat != null)
            {
                startTime = stat.StartTime;
            }

            // Becomes true only when an answer record exists for this question and its Answer is
            // not null.
            var submitted = false;
            if (model.Exercise?.UserAnswers != null)
            {
                var userAnswer = model.Exercise.UserAnswers.Values
                    .FirstOrDefault(exercise => model.KeynoteInfo.CurrentQuestionId == exercise.QuestionId);
                if (userAnswer != null)
                {
                    CommonLogger.Info("答案已经提交，找到用户答案");
                    submitted = userAnswer.Answer != null;
                }
            }

            if (stat != null)
            {
                // Status 1, set by OnStartExercise, lets the panel through. Status 2 is the value
                // set by OnEndExercise. Any value other than 2 and 0 also passes.
                if (stat.Status == 2 || stat.Status == 0)
                {
                    return;
                }
            }

            // Questions may still be missing here, in which case no panel is shown.
            var question = model.Questions?.FirstOrDefault(q => q.Id == model.KeynoteInfo.CurrentQuestionId);
            if (question == null)
            {
                CommonLogger.Warn("没有找到question");
                return;
            }
            var control = new ExerciseOptionControl(section, question, model.Exercise, model.EpisodeDetail.Ticket.User.Id,
                                                    model.EpisodeDetail.Id, model.KeynoteInfo.CurrentPageId, startTime,
                                                    submitted)
            {
                PreviousPageHandler = (pageId, statistics) =>
                {
                    // Going back while not on the statistics step hides the statistics panel and
                    // shows slide pageId. Going back from the statistics step does nothing here.
                    if (!statistics)
                    {
                        ShowExerciseStatistics(false);
                        Context.PdfContent.ShowPage(pageId);
                    }
                },
                NextPageHandler = (pageId, statistics) =>
                {
                    // Going forward onto the statistics step reveals the statistics panel;
                    // otherwise the slide moves to pageId.
                    if (statistics)
                    {
                        ShowExerciseStatistics(true);
                    }
                    else
                    {
                        Context.PdfContent.ShowPage(pageId);
                    }
                },
                UserAnswerHandler = (answer) =>
                {
                    // The submit parameters are the episode id as text, the exercise id (0 when
                    // there is no exercise) and the current question id.
                    var param = new Tuple<string, long, int>(model.EpisodeDetail.Id.ToString(), model.Exercise?.Id ?? 0,
                                                             model.KeynoteInfo.CurrentQuestionId);
                    if ((model.Exercise != null) && (model.Exercise.UserAnswers != null))
                    {
                        // Stores the answer locally under the key equal to the current count. For
                        // example, with answers under keys 0 and 1, the new one goes under 2, and
                        // later lookups by question id in this page find it.
                        model.Exercise.UserAnswers[model.Exercise.UserAnswers.Count] = answer;
                    }
                    // When this unit's HttpMessage arrives, OnComplete routes it to
                    // OnSubmitAnswer, which adds the statistics panel.
                    Context.UnitManager.Enter(answer, UnitId.SubmitAnswerUnit, param);
                }
            };

            // The container holds at most this one panel. Other methods read Children[0] only when
            // the count is exactly 1.
            ExerciseOptionContainer.Children.Clear();
            // A z-index of 10000 keeps the panel above the other content of its container.
            Panel.SetZIndex(control, 10000);
            ExerciseOptionContainer.Children.Add(control);
            // When an earlier answer was found, the panel opens in the submitted state, so
            // statistics are built at once instead of waiting for a submit completion.
            if (control.Context.HasSubmitted)
            {
                CreateExerciseStatistics();
            }
            Context.LiveAssist.InExercise = true;
            PreClassMask.Hide(PdfContentContainer);
        }

        /// <summary>
        /// Runs after an answer submission completes. Without exactly one option panel there is
        /// nothing to attach statistics to, so it only logs a warning.
        /// </summary>
        private void OnSubmitAnswer()
        {
            if (ExerciseOptionContainer.Children.Count != 1)
            {
                CommonLogger.Warn("没有提交选项页面");
                return;
            }

            CreateExerciseStatistics();
        }

        /// <summary>
        /// Switches the option panel to submitted, statistics-showing state and recomputes its page
        /// index, then replaces any statistics panel with a new one for the current question.
        /// Precondition: ExerciseOptionContainer has a child. The option panel is updated even
        /// without a room model, in which case no statistics panel is added.
        /// </summary>
        private void CreateExerciseStatistics()
        {
            var optionControl = ExerciseOptionContainer.Children[0] as ExerciseOptionControl;
            if (optionControl == null)
            {
                return;
            }
            optionControl.Context.HasSubmitted = true;
            optionControl.Context.HasShowStatistics = true;
            optionControl.Context.PageIndex = optionControl.Context.GetPageIndex();

            ExercisestaisticsContainer.Children.Clear();
            var model = Context.DataModel as LessonRoomPageModel;
            if (model == null)
            {
                return;
            }
            var stat = model.RoomInfo.ExerciseStatistics.FirstOrDefault(stat1 => stat1.QuestionId == model.KeynoteInfo.CurrentQuestionId);
            // Questions is read without a null check here. Both callers reach this point only
            // after an option panel was built, and building one required a loaded question.
            var question = model.Questions.FirstOrDefault(q => q.Id == model.KeynoteInfo.CurrentQuestionId);
            // A missing Exercise or UserAnswers leaves userAnswer null, as in
            // OnShowExerciseOption.
            var userAnswer =
                model.Exercise?.UserAnswers?.Values.FirstOrDefault(
                    exec => exec.QuestionId == model.KeynoteInfo.CurrentQuestionId);
            // The new panel starts with the room's current user count. OnMemberShip and
            // ShowExerciseStatistics update that count later.
            var control = new ExerciseStatisticsControl(question, stat, userAnswer?.Answer,
                                                        model.EpisodeDetail.Ticket.User.Id,
                                                        model.AnswerRank)
            {
                Context = { TotalUserCount = Context.UserCount }
            };
            Panel.SetZIndex(control, 10000);
            ExercisestaisticsContainer.Children.Add(control);
        }

        /// <summary>
        /// Uses Hidden rather than Collapsed, so the panel keeps its layout space. With no panel,
        /// or more than one, nothing happens.
        /// </summary>
        private void ShowExerciseOption(bool show)
        {
            if (ExerciseOptionContainer.Children.Count != 1)
            {
                return;
            }
            var control = ExerciseOptionContainer.Children[0] as ExerciseOptionControl;
            if (control == null)
            {
                return;
            }
            control.Visibility = show ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// Refreshes the user count each time the statistics panel is shown or hidden. It follows
        /// the same single-child rule as ShowExerciseOption.
        /// </summary>
        private void ShowExerciseStatistics(bool show)
        {
            if (ExercisestaisticsContainer.Children.Count != 1)
            {
                return;
            }
            var control = ExercisestaisticsContainer.Children[0] as ExerciseStatisticsControl;
            if (control == null)
            {
                return;
            }
            control.Context.TotalUserCount = Context.UserCount;
            control.Visibility = show ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// After a page turn, if the new current section is a question section (type 8, role 4),
        /// both exercise panels are hidden and removed. A turn to any other section leaves them
        /// untouched.
        /// </summary>
        private void OnPageTo()
        {
            var model = Context.DataModel as LessonRoomPageModel;
            if (model == null)
            {
                return;
            }
            var section = model.KeynoteInfo.CurrentSection;
            if (section.Type != 8 || section.QuestionRole != 4)
            {
                return;
            }

            ShowExerciseOption(false);
            ExerciseOptionContainer.Children.Clear();
            ShowExerciseStatistics(false);
            ExercisestaisticsContainer.Children.Clear();
        }

        /// <summary>
        /// Membership changes recompute the pre-class mask from teacher presence and class start; a
        /// StartTime above 0 counts as started. The user count is then pushed to the main view
        /// model and, when one statistics panel is shown, to its total.
        /// </summary>
        private void OnMemberShip()
        {
            var model = (LessonRoomPageModel) Context.DataModel;
            if (model == null || model.RoomInfo == null)
            {
                return;
            }
            var inRoom = model.RoomInfo.Membership.TeacherInRoom;
            var started = model.RoomInfo.StartTime > 0;
            DisplayOrHidePreClassMaskIfNeeded(model.EpisodeDetail.StartTime, inRoom, started, Context.LiveAssist.InExercise);

            var mainVM = (System.Windows.Application.Current.MainWindow as IMainWindow).GetMainViewModel();
            mainVM.SetUserCount(Context.UserCount);

            if (ExercisestaisticsContainer.Children.Count != 1)
            {
                return;
            }
            var control = ExercisestaisticsContainer.Children[0] as ExerciseStatisticsControl;
            if (control == null)
            {
                return;
            }
            control.Context.TotalUserCount = Context.UserCount;
        }

        /// <summary>
        /// The mask is hidden during an exercise, or once the class has started with the teacher
        /// present. In every other case it is shown with the episode start time and both flags. For
        /// example, a started class with the teacher absent still shows it.
        /// </summary>
        private void DisplayOrHidePreClassMaskIfNeeded(long startTime, bool teacherInRoom, bool classStarted, bool inExercise)
        {
            if (inExercise || (classStarted && teacherInRoom))
            {
                PreClassMask.Hide(PdfContentContainer);
                return;
            }
            PreClassMask.Show(PdfContentContainer, startTime, teacherInRoom, classStarted, Brushes.White);
        }

        /// <summary>
        /// A RECESS stage shows the countdown mask with the stage end time and adds the refresh
        /// handler. A LESSON stage hides the mask and removes the handler. Other stage types leave
        /// both unchanged.
        /// </summary>
        private void DisplayOrHideRecessMaskIfNeeded(StageProto proto)
        {
            switch (proto.Type)
            {
                case StageProto.StageType.RECESS:
                    Mask.Show(PdfContentContainer, proto.EndTime);
                    TimerCenter.AddElapsedHandler(OneSecondInterval, OnLiveRecessElapsed);
                    break;
                case StageProto.StageType.LESSON:
                    Mask.Hide(PdfContentContainer);
                    KillRecessTimer();
                    break;
            }
        }

        /// <summary>
        /// Looks up the newly active stage by index in the room's stage list. Reaching POSTCLASS
        /// leaves the page through OnEndClass; other stages update the recess mask. StageIndex must
        /// lie inside the list, or ElementAt throws.
        /// </summary>
        private void OnActiveStage(ActiveStageProto proto)
        {
            var model = Context.DataModel as LessonRoomPageModel;
            if (model == null)
            {
                return;
            }
            var stage = model.RoomInfo.StageInfo.ProtoData.Stage.ElementAt(proto.StageIndex);
            if (stage.Type == StageProto.StageType.POSTCLASS)
            {
                OnEndClass();
                return;
            }
            DisplayOrHideRecessMaskIfNeeded(stage);
        }

        /// <summary>
        /// Runs on each TimerCenter tick while a recess is active and asks the mask to refresh its
        /// recess text.
        /// </summary>
        private void OnLiveRecessElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            Mask.SetLiveRecessStringContent();
        }

        /// <summary>
        /// Removes the same interval and handler that DisplayOrHideRecessMaskIfNeeded added. It
        /// runs when a lesson stage starts and in Cleanup.
        /// </summary>
        private void KillRecessTimer()
        {
            TimerCenter.RemoveElapsedHandler(OneSecondInterval, OnLiveRecessElapsed);
        }

        /// <summary>
        /// Only a stage update with Ring set has an effect: it shows the ring with the start time
        /// of the current stage and plays the bell. OnBellPlayEnded hides the ring when the engine
        /// reports that the bell has finished.
        /// </summary>
        private void OnUpdateStage(UpdateStageProto proto)
        {
            var model = Context.DataModel as LessonRoomPageModel;
            if (model == null)
            {
                return;
            }
            // CurrentStageIndex must lie inside the stage list, or ElementAt throws.
            var startTime = model.RoomInfo.StageInfo
                .ProtoData
                .Stage.ElementAt(model.RoomInfo.StageInfo.CurrentStageIndex).StartTime;
            if (proto.Ring)
            {
                Tutor.Student.MVVM.Control.Ring.Show(RingContainer, startTime);
                PlayRing();
            }
        }

        /// <summary>
        /// Plays ring.pcm from a Resource folder under the executable path through the live play
        /// engine. Passing false does nothing.
        /// </summary>
        private void PlayRing(bool play = true)
        {
            var dataModel = Context.DataModel;

            var ringFilePath = Path.Combine(AssemblyUtil.ExecutablePath, "Resource", "ring.pcm");
            var tuple = EngineWrapper.EngineManager.GetEngine();
            if (play)
            {
                EngineWrapper.TutorEngineAdapter.StartPlayingBell(tuple.LivePlayEngine, ringFilePath);
            }
        }

        /// <summary>
        /// Server notices are shown as a toast on this page, except matter-pool updates, which are
        /// dropped. A null proto is only logged.
        /// </summary>
        private void OnServerNotify(ServerNotifyProto proto)
        {
            if (proto == null)
            {
                CommonLogger.Warn("command 'ServerNotify' error");
                return;
            }
            if (proto.Type == ServerNotifyProto.ServerNotifyType.UpdateMatterpool)
            {
                return;
            }
            TutorToastMessage.Show(ToastContainer, proto.Message, ToastMessageId.Reserved, true, 0.9);
        }

        /// <summary>
        /// Room info updates the pre-class mask first. Then, only when the teacher is in the room
        /// and stage data exists, it applies the recess state of the active stage. Finally it hides
        /// the main window's top loading indicator. A POSTCLASS active stage gets no special
        /// handling here.
        /// </summary>
        private void OnRoomInfo()
        {
            var model = Context.DataModel as LessonRoomPageModel;
            if (model == null)
            {
                return;
            }
            var teacherInRoom = model.RoomInfo.Membership.TeacherInRoom;
            var started = model.RoomInfo.StartTime > 0;
            DisplayOrHidePreClassMaskIfNeeded(model.EpisodeDetail.StartTime, teacherInRoom, started, Context.LiveAssist.InExercise);

            if (teacherInRoom && (model.RoomInfo.StageInfo.ProtoData != null))
            {
                // ActiveStageIndex must lie inside the stage list, or ElementAt throws.
                var stage = model.RoomInfo.StageInfo.ProtoData.Stage.ElementAt(model.RoomInfo.StageInfo.ActiveStageIndex);
                DisplayOrHideRecessMaskIfNeeded(stage);
            }

            TutorLoading.Hide((System.Windows.Application.Current.MainWindow as IMainWindow).GetTopContainer());
        }

        /// <summary>
        /// Hides the pre-class mask outright, without checking whether the teacher is present.
        /// </summary>
        private void OnStartClass()
        {
            PreClassMask.Hide(PdfContentContainer);
        }

        /// <summary>
        /// Logs the end-class exit, then on the UI thread marks the unit manager broken and
        /// navigates back. With no back history the page stays, but the exit is still logged.
        /// </summary>
        private void OnEndClass()
        {
            RealTimeLogger.LogEvent(
                string.Format("{0}{1}", StudentRealTimeLog.LessonEventPrefix, StudentRealTimeLog.ExitRoom),
                null,
                new Dictionary<string, string> { { "reason", "endClass" } },
                RealTimeLogLevel.Warning);
            Tutor.Logic.ViewModel.UIHelper.RunInUIThread(new Action(() =>
                                   {
                                       if (NavigationService.CanGoBack)
                                       {
                                           SetBroken(true);
                                           NavigationService?.GoBack();
                                       }
                                   }));
        }

        /// <summary>
        /// Each ScrolledMessage decides whether the chat view follows the new message or only
        /// raises the new-message flag.
        /// </summary>
        private void OnScroll(ScrolledMessage message)
        {
            ScrollChatListViewToBottomIfNeeded(message);
        }

        /// <summary>
        /// Only DownloadKeynote messages are handled. Busy shows the slide-area indicator with the
        /// PDF loading text, and not busy hides it. Both changes go through the UI thread helper.
        /// </summary>
        private void OnLoadingMessage(LoadingMessage message)
        {
            var styleHelper = ResourceHelper.FromResourceDictionary(Application.Current.Resources, "BusyIndicatorStyle");
            var stringHelper = ResourceHelper.FromResourceDictionary(Application.Current.Resources, "TutorStudentString");
            if (message.Content == "DownloadKeynote")
            {
                if (message.IsBusy)
                {
                    Tutor.Logic.ViewModel.UIHelper.RunInUIThread(new Action(() =>
                                           {
                                               TutorLoading.Show(
                                                                 KeynoteAreaContainer,
                                                                 styleHelper.GetResource("BusyIndicatorStyle2") as
                                                                 Style,
                                                                 stringHelper.GetResource("PdfLoading").ToString(),
                                                                 false);
                                           }));
                    return;
                }

                Tutor.Logic.ViewModel.UIHelper.RunInUIThread(new Action(() =>
                                       {
                                           TutorLoading.Hide(KeynoteAreaContainer);
                                       }));
            }
        }

        /// <summary>
        /// Return sends the current text. The key event is not marked handled.
        /// </summary>
        private void OnChatInputKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                var message = ChatMessageTextBox.Text;
                SendChatMessage(message);
            }
        }

        private void OnSendMessageButtonClicked(object sender, RoutedEventArgs e)
        {
            var message = ChatMessageTextBox.Text;
            SendChatMessage(message);
        }

        /// <summary>
        /// Trims the text and drops blank input. For students, newlines become spaces and
        /// whitespace runs collapse to one space, so "hi\r\n  there" becomes "hi there". A student
        /// who is not Sendable gets a too-fast toast and keeps the text in the box. Otherwise the
        /// message is sent, the box is cleared and focus moves to the layout root.
        /// </summary>
        private void SendChatMessage(string message)
        {
            message = message.Trim();
            if (string.IsNullOrEmpty(message))
            {
                return;
            }

            var role = (Context.DataModel as LessonRoomPageModel)?.EpisodeDetail.RoomKey.UserType;
            if (role == UserType.Student)
            {
                message = message.Replace(Environment.NewLine, " ");
                message = Regex.Replace(message, @"\s+", " ");
                if (message.Length == 0)
                {
                    return;
                }
            }

            //send student chat quickly
            if (role == UserType.Student && !Context.LiveAssist.Sendable)
            {
                var resHelper = ResourceHelper.FromResourceDictionary(Resources, "LessonLivePageString");
                // Hiding before showing restarts the too-fast toast for each rejected attempt.
                TutorToastMessage.Hide(ChatTimeLimitContainer);
                TutorToastMessage.Show(ChatTimeLimitContainer, resHelper.GetResource("ChatTooFast").ToString(), ToastMessageId.Reserved, true, 0.9);
            }
            else
            {
                Context.LiveAssist.SendChatMessage(message);
                ChatMessageTextBox.Text = string.Empty;
                Keyboard.ClearFocus();
                Keyboard.Focus(LayoutRoot);
            }

            // Runs after both branches, so a rejected attempt also refreshes the send timer.
            Context.LiveAssist.RefreshSendTimer();
        }

        /// <summary>
        /// At the bottom (extent at most offset plus viewport), the next page is requested. When
        /// none is requested, the list counts as at the bottom, the new-message flag clears and new
        /// messages are appended again. When scrolled up, appending stops, and within 50 units of
        /// the top the previous page is requested. For example, extent 1000, viewport 300 and
        /// offset 700 count as the bottom.
        /// </summary>
        private void OnChatListViewScroll(object sender, RoutedEventArgs e)
        {
            var argsReal = e as ScrollChangedEventArgs;
            if (argsReal == null)
            {
                return;
            }

            var collection = sender as ListView;
            if (collection == null || collection.Items.Count <= 0)
            {
                return;
            }

            if (argsReal.ExtentHeight <= (argsReal.VerticalOffset + argsReal.ViewportHeight))
            {
                if (!Context.LiveAssist.Messages.RequestNextPage())
                {
                    Context.LiveAssist.HasNewMessage = false;
                    Context.LiveAssist.IsChatListViewInBottom = true;
                    Context.LiveAssist.Messages.CanAddToCollection = true;
                }
            }
            else
            {
                Context.LiveAssist.Messages.CanAddToCollection = false;
                Context.LiveAssist.IsChatListViewInBottom = false;

                if (argsReal.VerticalOffset < 50)
                {
                    Context.LiveAssist.Messages.RequestPrePage();
                }
            }
        }

        /// <summary>
        /// Scrolls to ExtentHeight times PageSize divided by Count. For example, extent 2000, page
        /// size 20 and 100 messages give offset 400. Because the product is a double, the division
        /// is not rounded to an integer.
        /// </summary>
        private void OnRequestPerPage()
        {
            int count = Context.LiveAssist.Messages.Count;
            int pageSize = Context.LiveAssist.Messages.PageSize;

            var scrollViewer = GetScorllViewer();
            scrollViewer?.ScrollToVerticalOffset(scrollViewer.ExtentHeight * pageSize / count);
        }

        /// <summary>
        /// Clears the red point in both the main view model and this page, then opens the about
        /// window modally over the main window with the current update flag. ShowDialog blocks this
        /// handler until the window closes.
        /// </summary>
        private void NavigatedToAboutUs(object sender, RoutedEventArgs e)
        {
            var model = (System.Windows.Application.Current.MainWindow as IMainWindow).GetMainViewModel();
            model.SetNeedDisplayRedPoint(false);
            Context.NeedDisplayRedPoint = false;

            var updater = new AboutWindow();
            updater.SetUpdateAvailable(model.GetUpdateAvailable());
            // The static event keeps a reference to the dialog only while it is open; the handler
            // is removed once it closes.
            Tutor.Foundation.Update.UpdateInfoHelper.VersionUpdate += updater.VersionChanged;
            updater.Owner = System.Windows.Application.Current.MainWindow;
            updater.ShowDialog();
            Tutor.Foundation.Update.UpdateInfoHelper.VersionUpdate -= updater.VersionChanged;
        }

        #region ILogicPage Members

        /// <summary>
        /// Lets the volume control react to the page losing focus, and returns its result
        /// unchanged.
        /// </summary>
        public bool OnPageKillFocus()
        {
            return VolumeControl.OnVolumeControlKillFocus();
        }

        /// <summary>
        /// Forwarded to the unit manager. This page sets it to true before navigating back after an
        /// error or at the end of class.
        /// </summary>
        public void SetBroken(bool broken)
        {
            Context.UnitManager.Broken = broken;
        }

        /// <summary>
        /// Always reports no hit, whatever the point.
        /// </summary>
        public bool HitTest(Point pt)
        {
            return false;
        }

        /// <summary>
        /// Undoes OnPageLoaded: it ends and records the duration, lets the display sleep again and
        /// unregisters all seven message handlers. Then it erases the stored pincode receipt, stops
        /// the recess refresh and cleans up the view model. Unregistering first means Messenger no
        /// longer calls handlers that use the view model being cleaned up.
        /// </summary>
        public void Cleanup()
        {
            //Duration end
            StudentFrog.FrogDuration duration = StudentFrog.LessonLive.Duration("duration");
            duration.End();
            FrogHelper.AddFrogItem(duration.URL(), duration.InSecond());
            Kernel32Api.EnableConstantDisplayAndPower(false);
            Messenger.Default.Unregister<UpdateMessage>(this, OnUpdateMessage);
            Messenger.Default.Unregister<UnitErrorMessage>(this, OnUnitError);
            Messenger.Default.Unregister<EngineErrorMessage>(this, OnEngineError);
            Messenger.Default.Unregister<EngineMessage>(this, OnEngineMessage);
            Messenger.Default.Unregister<HttpMessage>(this, OnComplete);
            Messenger.Default.Unregister<ScrolledMessage>(this, OnScroll);
            Messenger.Default.Unregister<LoadingMessage>(this, OnLoadingMessage);
            // Removes the pincode receipt from InterStorage, so it does not outlive the page.
            InterStorage.Erase(PincodeUnit.PincodeReceipt);

            var model = Context.DataModel as LessonRoomPageModel;
            var roomId = model.EpisodeDetail.Id.ToString();
            KillRecessTimer();
            Context.Cleanup();
        }

        /// <summary>
        /// Decides how the chat list follows a new message. The sender's own message, or any
        /// message while the list is at the bottom, scrolls to the end after a 50 ms delay.
        /// Otherwise the new-message flag is raised. Exceptions are logged, not rethrown.
        /// </summary>
        private void ScrollChatListViewToBottomIfNeeded(ScrolledMessage message)
        {
            try
            {
                var model = Context.DataModel as LessonRoomPageModel;
                if (model == null)
                {
                    return;
                }
                ScrollViewer scrollViewer = GetScorllViewer();
                if (scrollViewer == null)
                {
                    return;
                }

                // An open pop-up holding a button means a ban or unban choice is on screen. The
                // list is held still, and only the new-message flag is raised.
                if (_popup != null && _popup.IsOpen && _popup.Child is Button)
                {
                    Context.LiveAssist.HasNewMessage = true;
                    Context.LiveAssist.IsChatListViewInBottom = false;
                    return;
                }

                if (message.UserId == model.EpisodeDetail.Ticket.User.Id)
                {
                    Tutor.Logic.ViewModel.UIHelper.RunInUIThreadDelay(TimeSpan.FromMilliseconds(50), scrollViewer.ScrollToBottom);
                }
                else if (Context.LiveAssist.IsChatListViewInBottom)
                {
                    Tutor.Logic.ViewModel.UIHelper.RunInUIThreadDelay(TimeSpan.FromMilliseconds(50), scrollViewer.ScrollToBottom);
                }
                else
                {
                    Context.LiveAssist.HasNewMessage = true;
                }
            }
            catch (Exception e)
            {
                CommonLogger.Warn(Logger.Formatter3, e.Message, e.StackTrace, e.InnerException?.Message);
            }
        }

        /// <summary>
        /// Picks the chat list by role: the assistant list for assistants, the student list for
        /// everyone else. It then walks the ListView template, expecting its first visual child to
        /// be a Border whose first child is the ScrollViewer. Any other shape returns null, and
        /// callers skip scrolling.
        /// </summary>
        private ScrollViewer GetScorllViewer()
        {
            var model = Context.DataModel as LessonRoomPageModel;
            if (model == null)
            {
                return null;
            }
            var chatListViewName = model.EpisodeDetail.RoomKey.UserType == UserType.Assistant ? "AssistChatMessagesListView" : "StudentChatMessagesListView";
            var chatListView = FindName(chatListViewName) as ListView;
            if (chatListView == null)
            {
                return null;
            }

            if (VisualTreeHelper.GetChild(chatListView, 0) == null)
            {
                return null;
            }
            var border = VisualTreeHelper.GetChild(chatListView, 0) as Border;
            if (border == null)
            {
                return null;
            }
            return VisualTreeHelper.GetChild(border, 0) as ScrollViewer;
        }

        /// <summary>
        /// Selecting the chat tab scrolls the list named ChatMessagesScrollViewer to the bottom if
        /// it was at the bottom when the ban tab was selected. Selecting the ban tab saves that
        /// state from LiveAssist. SelectionChanged bubbles up from inner selectors too, so the
        /// IsSelected checks read the tab state rather than the source. Exceptions are logged.
        /// </summary>
        private void SelectorOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (!_firstTabControlnSelectionChanged)
                {
                    if ((ChatTabItem != null) && ChatTabItem.IsSelected)
                    {
                        var chatListView = FindName("ChatMessagesScrollViewer") as ListView;
                        if (chatListView == null)
                        {
                            return;
                        }
                        if (VisualTreeHelper.GetChild(chatListView, 0) == null)
                        {
                            return;
                        }
                        var border = VisualTreeHelper.GetChild(chatListView, 0) as Border;
                        if (border == null)
                        {
                            return;
                        }
                        var scrollViewer = VisualTreeHelper.GetChild(border, 0) as ScrollViewer;
                        if (scrollViewer == null)
                        {
                            return;
                        }
                        if (_isChatListInTheBottom)
                        {
                            Tutor.Logic.ViewModel.UIHelper.RunInUIThreadDelay(TimeSpan.FromMilliseconds(50), scrollViewer.ScrollToBottom);
                        }
                    }
                    if ((BanTabItem != null) && BanTabItem.IsSelected)
                    {
                        _isChatListInTheBottom = Context.LiveAssist.IsChatListViewInBottom;
                    }
                }

                // Clears the one-shot skip flag after the selection change it held back.
                if (_firstTabControlnSelectionChanged)
                {
                    _firstTabControlnSelectionChanged = false;
                }
            }
            catch (Exception exception)
            {
                CommonLogger.Warn(Logger.Formatter3, exception.Message, exception.StackTrace, exception.InnerException?.Message);
            }
        }

        /// <summary>
        /// Marking the feedback handled stops the window from being pushed when a touch pan reaches
        /// the list's edge.
        /// </summary>
        private void OnBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// When a chat list loads, it goes to the bottom if LiveAssist says it was there. Otherwise
        /// it returns to the offset saved in UnLoaded. The ban tab is then marked unselected.
        /// Exceptions are logged.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                var chatListView = sender as ListView;
                if (chatListView == null)
                {
                    return;
                }

                var border = VisualTreeHelper.GetChild(chatListView, 0) as Border;
                if (border == null)
                {
                    return;
                }

                var scrollViewer = VisualTreeHelper.GetChild(border, 0) as ScrollViewer;
                if (scrollViewer == null)
                {
                    return;
                }
                if (Context.LiveAssist.IsChatListViewInBottom)
                {
                    scrollViewer.ScrollToBottom();
                }
                else
                {
                    scrollViewer.ScrollToVerticalOffset(_currentOffset);
                }
                Context.IsBanTabItemSelected = false;
            }
            catch (Exception exception)
            {
                CommonLogger.Warn(Logger.Formatter3, exception.Message, exception.StackTrace, exception.InnerException?.Message);
            }
        }

        /// <summary>
        /// Saves the list's scroll offset for OnLoaded and sets IsBanTabItemSelected, which
        /// OnLoaded clears again. Exceptions are logged.
        /// </summary>
        private void UnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                var chatListView = sender as ListView;
                if (chatListView == null)
                {
                    return;
                }

                var border = VisualTreeHelper.GetChild(chatListView, 0) as Border;
                if (border == null)
                {
                    return;
                }

                var scrollViewer = VisualTreeHelper.GetChild(border, 0) as ScrollViewer;
                if (scrollViewer == null)
                {
                    return;
                }
                _currentOffset = scrollViewer.VerticalOffset;
                Context.IsBanTabItemSelected = true;
            }
            catch (Exception exception)
            {
                CommonLogger.Warn(Logger.Formatter3, exception.Message, exception.StackTrace, exception.InnerException?.Message);
            }
        }

        /// <summary>
        /// Builds a 75 by 24 button with the BanPopover image for every visual state. The chat or
        /// ban item becomes its DataContext, so the click handler can read it back from the sender.
        /// ClickMode.Press fires the click on mouse down rather than on release.
        /// </summary>
        private Button CreatePopupButton(object context, RoutedEventHandler handler)
        {
            var buttonStyle = ResourceHelper.FromResourceDictionary(Resources, "ButtonStyle");
            var images = ResourceHelper.FromResourceDictionary(Resources, "SharedImage");
            var button = new ImageBackgroundButton
                         {
                             NormalImage = new ImageBrush(images.GetResource("BanPopover") as BitmapImage),
                             HoverImage = new ImageBrush(images.GetResource("BanPopover") as BitmapImage),
                             PressedImage = new ImageBrush(images.GetResource("BanPopover") as BitmapImage),
                             Background = new ImageBrush(images.GetResource("BanPopover") as BitmapImage),
                             Height = 24,
                             Width = 75,
                             Foreground = new SolidColorBrush(Color.FromRgb(0x33, 0x33, 0x33)),
                             VerticalAlignment = VerticalAlignment.Center,
                             HorizontalAlignment = HorizontalAlignment.Center,
                             Style = buttonStyle.GetResource("ImageBackgroundButtonBaseStyle") as Style,
                             DataContext = context,
                             ClickMode = ClickMode.Press
                         };
            button.Click += handler;
            return button;
        }

        /// <summary>
        /// Closes any open pop-up, then opens a new one relative to the clicked element at the
        /// given offsets, focuses the button and captures the mouse. StaysOpen false and the
        /// LostFocus handler close it on an outside click or loss of focus. Its Closed handler
        /// resumes appending only when the list is at the bottom.
        /// </summary>
        private void ShowPopup(Button button, object sender, double horizontalOffset = 0, double verticalOffset = 0)
        {
            var clickedButton = sender as UIElement;
            if (clickedButton == null)
            {
                return;
            }

            if (_popup != null)
            {
                _popup.IsOpen = false;
            }
            _popup = new Popup();
            Panel.SetZIndex(button, Panel.GetZIndex(clickedButton) + 1);
            _popup.Child = button;
            _popup.StaysOpen = false;
            _popup.LostFocus += (s, args) => _popup.IsOpen = false;
            _popup.PlacementTarget = clickedButton;
            _popup.Placement = PlacementMode.Relative;
            _popup.HorizontalOffset = horizontalOffset;
            _popup.VerticalOffset = verticalOffset;
            _popup.IsOpen = true;
            _popup.Focus();
            button.Focus();
            _popup.CaptureMouse();
            _popup.Opened += (o, e) => { Context.LiveAssist.Messages.CanAddToCollection = false; };
            _popup.Closed += (o, e) => { Context.LiveAssist.Messages.CanAddToCollection = Context.LiveAssist.IsChatListViewInBottom; };
        }

        /// <summary>
        /// Offers a Ban pop-up for a clicked chat message only when the item is not ban info, its
        /// UserRole is 2 and the room is not all-banned. Appending new messages is paused before
        /// these checks run. The Ban click passes the item to the assist sub view model and closes
        /// the pop-up.
        /// </summary>
        private void OnChatMessageItemClick(object sender, RoutedEventArgs e)
        {
            var clickedButton = sender as Button;
            if (clickedButton == null)
            {
                return;
            }

            Context.LiveAssist.Messages.CanAddToCollection = false;
            var chatItem = clickedButton.DataContext as ChatItem;
            if (chatItem == null)
            {
                return;
            }

            if (chatItem.IsBanInfo)
            {
                return;
            }
            if (chatItem.UserRole != 2)
            {
                return;
            }

            var model = Context.DataModel as LessonRoomPageModel;
            if (model == null)
            {
                return;
            }

            // RoomInfo.ProtoData.AllBan is read without null checks, so room info must be loaded
            // before chat items can be clicked.
            if (model.RoomInfo.ProtoData.AllBan.AllBan)
            {
                return;
            }
            var ban = CreatePopupButton(chatItem,
                                        (s, a) =>
                                        {
                                            var banInfo = (s as Button)?.DataContext as ChatItem;
                                            Context.GetSubViewModel<LessonAssistSubViewModel>()?.Ban(banInfo);
                                            _popup.IsOpen = false;
                                        });

            var resHelper = ResourceHelper.FromResourceDictionary(Application.Current.Resources, "ChatMessageString");
            ban.Content = resHelper.GetResource("Ban")?.ToString();
            // Places the pop-up 70 units left of the item's right edge and 9 units above its top.
            // For example, a 300-wide item puts it at x 230.
            ShowPopup(ban, sender, clickedButton.ActualWidth - 70, -9);
        }

        /// <summary>
        /// Offers an UnBan pop-up for the clicked ban-list entry unless the whole room is banned.
        /// The click passes the entry's BanInfo to the assist sub view model and closes the pop-up.
        /// </summary>
        private void OnBanListItemClick(object sender, RoutedEventArgs e)
        {
            var model = Context.DataModel as LessonRoomPageModel;
            if (model == null)
            {
                return;
            }

            if (model.RoomInfo.ProtoData.AllBan.AllBan)
            {
                return;
            }
            var clickedButton = sender as Button;
            if (clickedButton == null)
            {
                return;
            }
            var banInfo = clickedButton.DataContext as BanInfo;
            var unBan = CreatePopupButton(banInfo,
                                          (s, a) =>
                                          {
                                              var banInfoEntry = (s as Button)?.DataContext as BanInfo;
                                              Context.GetSubViewModel<LessonAssistSubViewModel>()?.UnBan(banInfoEntry);
                                              _popup.IsOpen = false;
                                          });

            var resHelper = ResourceHelper.FromResourceDictionary(Application.Current.Resources, "ChatMessageString");
            unBan.Content = resHelper.GetResource("UnBan")?.ToString();
            ShowPopup(unBan, sender, clickedButton.ActualWidth - 70, -9);
        }

        #endregion

        // The error center's toasts and message boxes, on this page.
        public void ShowToast(string content, bool autoHide = true)
        {
            // Runs through the UI thread helper, so the error center can call it from any thread.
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
            // Invoke blocks the caller until the dialog closes, so the result can be returned
            // directly. The box is owned by the window that hosts this page.
            return (MessageBoxResult)GalaSoft.MvvmLight.Threading.DispatcherHelper.UIDispatcher.Invoke(new Func<MessageBoxResult>(() =>
                TutorMessageBox.Show(Window.GetWindow(this), content, title, leftBtnContent, rightBtnContent,
                    leftBtnAction, rightBtnAction, type, priority)));
        }
    }
}
