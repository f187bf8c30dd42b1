/*
 * Runs the student side of a live tutorial room and connects the view model, the live engine and
 * the exercise UI. The page does its setup in OnPageLoaded. It then reacts to messenger traffic:
 * proto commands update the audio and exercise state, and engine messages start audio and video
 * and advance the loading indicator. API and engine errors go to an ErrorCenter, and
 * HandleErrorNeedToDo acts on the answer by going back, reconnecting or ignoring it. Cleanup runs
 * at most once per page, and unload, navigating back and a kickout all reach it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Json;
using Tutor.Foundation.NativeApi;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.TutorProto;
using Tutor.Foundation.Service;
using Tutor.Foundation.Thread;
using Tutor.Foundation.Util.Extension;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic;
using Tutor.Logic.API;
using Tutor.Logic.Frog;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.Logic.Pdf;
using Tutor.Logic.RealTimeLog;
using Tutor.Logic.Table;
using Tutor.Logic.View;
using Tutor.Logic.ViewModel;
using Tutor.Student.Agent;
using Tutor.Student.Const;
using Tutor.Student.MVVM.Control;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.MVVM.ViewModel;
using Tutor.UI.Control;
using Tutor.UI.View;

namespace Tutor.Student.MVVM.View
{
    public sealed partial class TutorialLivePage : Page, ILegacyLivePage, ILegacyPlayPage, ILiveLogicPage, IDisposable
    {
        #region Fields
        /// <summary>
        /// Built by the locator in the constructor. The page reads DataModel, LiveAssist,
        /// PdfContent, Canvas and LessonStatus through it.
        /// </summary>
        private TutorialLivePageViewModel Context { get; set; }
        #endregion

        #region Services

        private readonly IUserInfoService _userInfoService;
        private readonly EpisodeDetailVo _episode;
        #endregion
        #region UI Property
        private ErrorCenter ErrorCenter { get; set; }
        /// <summary>
        /// Starts unsignaled and is set only by the completion callback given to LiveInitIndicator.
        /// Dispose releases it.
        /// </summary>
        private ManualResetEvent LiveInitFinishedEvent { get; set; }
        /// <summary>
        /// Guards Cleanup. It is set before any teardown, so repeated or nested calls return at
        /// once.
        /// </summary>
        private bool _isCleanedUp;
        #endregion

        /// <summary>
        /// DataContext is assigned before InitializeComponent, so XAML bindings already see the
        /// view model when the markup loads. The OnExerciseBegin subscription lets the view model
        /// open the exercise panel without a proto command.
        /// </summary>
        public TutorialLivePage(EpisodeDetailVo episode)
        {
            Context = LiveViewModelLocator.CreateTutorialLivePageViewModel(episode, this, this);
            DataContext = Context;
            InitializeComponent();
            _userInfoService = SimpleIoc.Default.GetInstance<IUserInfoService>();
            _episode = episode;
            LiveInitFinishedEvent = new ManualResetEvent(false);
            Context.OnExerciseBegin += ShowExerciseOption;
        }

        #region Event Hander

        /// <summary>
        /// Setup order matters. The header extension and the loading indicator are prepared before
        /// the messenger registrations. The server content request and the loading overlay follow,
        /// and the error center is created last.
        /// </summary>
        private void OnPageLoaded(object sender, RoutedEventArgs e)
        {
            KeynotePreloader.GetInstance().Pause();
            FrogHelper.AddFrogItem(StudentFrog.TutorialLive.Event("display"));

            CommonLogger.Info(string.Format("{0} Entering Room: {1}", GetType().Name, _episode.Id));

            RealTimeLogger.LogEvent("/tutorial/live/enterRoom");

            // userType is the lower-cased enum name of the room key's user type. If the value has
            // no defined name, Enum.GetName returns null and the header gets an empty string.
            var header = new Dictionary<string, string>
            {
                {"episodeId", _episode.Id.ToString()},
                {"userType", Enum.GetName(typeof(UserType), _episode.RoomKey.UserType)?.ToLowerInvariant() ?? string.Empty}
            };
            LiveClientFactory.UpdateLarkHeaderExtension(header);

            Kernel32Api.EnableConstantDisplayAndPower(true);
            // The callback fires when the Live init phase completes. It signals
            // LiveInitFinishedEvent, hides the loading page and shows the bottom bar.
            LiveInitIndicator.Init(this, LoadingState, () =>
            {
                LiveInitFinishedEvent.Set();
                LoadingPage.Visibility = Visibility.Collapsed;
                BottomBarArea.Visibility = Visibility.Visible;
            }, LiveInitPhaseType.Live);

            var roomdata = Context.DataModel;

            // All five registrations are keyed on this page, so the single Unregister(this) call
            // in Cleanup removes them together.
            Messenger.Default.Register<ProtoMessage>(this, OnProtoMessage);
            Messenger.Default.Register<ApiErrorMessage>(this, OnApiError);
            Messenger.Default.Register<EngineErrorMessage>(this, OnEngineError);
            Messenger.Default.Register<EngineMessage>(this, OnEngineMessage);
            Messenger.Default.Register<KickoutMessage>(this, OnKickout);
            MenuList.ClickAboutUs += RoomPageBase.OnAboutUs;

            Context.EpisodeTitle = roomdata.EpisodeDetail.Name;

            Context.StartRequestServerContent();

            ShowLoading();

            // The page passes itself as both constructor arguments. OnEngineQos,
            // OnEngineReconnect, OnApiError, OnEngineError and OnEngineConnected all depend on
            // this instance.
            ErrorCenter = new StudentErrorCenter(this, this);
        }

        /// <summary>
        /// Undoes OnPageLoaded: it releases the display/power request, removes the header extension
        /// and the about-us handler, hides any open message box, runs Cleanup and resumes the
        /// keynote preloader.
        /// </summary>
        private void OnPageUnLoaded(object sender, RoutedEventArgs e)
        {
            Kernel32Api.EnableConstantDisplayAndPower(false);

            CommonLogger.Info(string.Format("{0} Exiting Room: {1}", GetType().Name, _episode.Id));

            RealTimeLogger.LogEvent("/tutorial/live/exitRoom");

            LiveClientFactory.RemoveLarkHeaderExtension();
            MenuList.ClickAboutUs -= RoomPageBase.OnAboutUs;
            TutorMessageBox.Hide(this.GetContainerWindow());
            this.Cleanup();

            KeynotePreloader.GetInstance().Resume();
        }

        /// <summary>
        /// The device-open proto carries media device type 1 and the current user's id.
        /// StartVideoSend then captures and sends only if a camera was counted.
        /// </summary>
        private void StartVideoTransfer()
        {
            LiveEngineHelper.SendProto<OpenDeviceProto>(p =>
            {
                p.MediaDeviceType = 1;
                p.UserId = _userInfoService.User.Id;
            });

            StartVideoSend();
        }

        /// <summary>
        /// Command types other than the seven listed here are ignored.
        /// </summary>
        private void OnProtoMessage(ProtoMessage message)
        {
            switch (message.CommandType)
            {
                case CommandType.RoomInfo:
                    OnRoomInfo();
                    break;
                case CommandType.StartClass:
                    OnStartClass();
                    break;
                case CommandType.EndClass:
                    OnEndClass();
                    break;
                case CommandType.MemberShip:
                    OnMemberShip();
                    break;
                case CommandType.PageTo:
                    OnPageTo();
                    break;
                case CommandType.StartExercise:
                    OnStartExercise();
                    break;
                case CommandType.EndExercise:
                    OnEndExercise();
                    break;
            }
        }

        private void OnEngineQos(EngineMessage message)
        {
            var roomData = Context.DataModel;
            // The error center receives the student's own id and the teacher's id from the episode
            // detail, so QoS data can be judged per participant.
            this.HandleErrorNeedToDo(ErrorCenter.OnEngineQos(message, _userInfoService.User.Id, roomData.EpisodeDetail.Teacher.Id));
        }

        private void OnEngineReconnect(EngineMessage message)
        {
            this.HandleErrorNeedToDo(ErrorCenter.OnEngineReconnect(message));
        }

        /// <summary>
        /// Each TCP/UDP connecting or connected event updates the step text of the Live init phase
        /// and also goes to the error center's reconnect handling. Unlisted types are dropped.
        /// </summary>
        private void OnEngineMessage(EngineMessage message)
        {
            switch (message.Type)
            {
                case EngineMessageType.VideoInputDeviceChanged:
                    OnVideoInputDeviceChanged(message);
                    break;
                case EngineMessageType.EngineConnected:
                    OnEngineConnected(message);
                    break;
                case EngineMessageType.EngineQos:
                    OnEngineQos(message);
                    break;
                case EngineMessageType.EngineTcpConnecting:
                    LiveInitIndicator.StepIntoPhase(LiveInitPhaseType.Live, "连接数据服务...");
                    OnEngineReconnect(message);
                    break;
                case EngineMessageType.EngineTcpConnected:
                    LiveInitIndicator.StepIntoPhase(LiveInitPhaseType.Live, "数据服务  ✓");
                    OnEngineReconnect(message);
                    break;

                case EngineMessageType.EngineUdpConnecting:
                    LiveInitIndicator.StepIntoPhase(LiveInitPhaseType.Live, "连接音频服务...");
                    OnEngineReconnect(message);
                    break;
                case EngineMessageType.EngineUdpConnected:
                    LiveInitIndicator.StepIntoPhase(LiveInitPhaseType.Live, "音频服务  ✓");
                    OnEngineReconnect(message);
                    break;
            }
        }


        /// <summary>
        /// Audio from the teacher is received only while DataModel reports the teacher in the room.
        /// The teacher id comes from the episode passed to the constructor.
        /// </summary>
        private void OnMemberShip()
        {
            if (Context.DataModel.TeacherInRoom)
            {
                TutorLiveEngineCenter.AudioStartReceive(_episode.Teacher.Id);
            }
            else
            {
                TutorLiveEngineCenter.AudioStopReceive(_episode.Teacher.Id);
            }
        }

        private void OnStartExercise()
        {
            ShowExerciseOption();
        }

        /// <summary>
        /// HideExerciseOption has to run before the children are cleared, because it only acts when
        /// exactly one child is present.
        /// </summary>
        private void OnEndExercise()
        {
            HideExerciseOption();
            ExerciseOptionContainer.Children.Clear();
            Context.LessonStatus.InExercise = false;
        }

        private void OnPageTo()
        {
            RefreshExercise();
        }

        /// <summary>
        /// Hit testing is disabled on the canvas and InExercise is set before the section checks.
        /// When the section is not type 8 with question role 4, or its question is missing, the
        /// flags stay set and no control is shown until OnEndExercise.
        /// </summary>
        private void ShowExerciseOption()
        {
            Canvas.IsHitTestVisible = false;
            Context.LessonStatus.InExercise = true;
            var model = Context.DataModel;
            var section = model.CurrentSection;
            if (section.Type != 8 || section.QuestionRole != 4)
            {
                return;
            }
            var question = model.Questions?.FirstOrDefault(q => q.Id == section.QuestionId);
            if (question == null)
            {
                return;
            }

            // Sends the page change to the room, so page turns made in the exercise control are
            // broadcast as well as shown locally.
            Action<int> showKeynote = (id) =>
            {
                LiveEngineHelper.SendProto<PageToProto>(p =>
                {
                    p.PageId = id;
                });
            };

            // The previous and next handlers do the same thing: show the page in the local PDF
            // view, then send PageToProto with that id.
            var exerciseControl = new TutorialExerciseOptionControl(model.KeynoteInfo, model.Questions, _userInfoService.User.Id, model.EpisodeDetail.Id, model.CurrentPageId)
            {
                PreviousPageHandler = (pageId, statistics) =>
                {
                    Context.PdfContent.ShowPage(pageId);
                    showKeynote(pageId);
                },
                NextPageHandler = (pageId, statistics) =>
                {
                    Context.PdfContent.ShowPage(pageId);
                    showKeynote(pageId);
                },
                UserAnswerHandler = answer =>
                {
                    LiveEngineHelper.SendProto<SendAnswerProto>(send =>
                    {
                        // The choice is copied only when the answer type value is 201. For other
                        // types Answer keeps its default, while ElapsedTime and QuestionId are
                        // always sent.
                        if ((int) answer.Answer.Type == 201)
                        {
                            send.Answer = (answer.Answer as ChoiceAnswerVo)?.Choice;
                        }
                        send.ElapsedTime = answer.Time;
                        send.QuestionId = answer.QuestionId;
                    });
                },
                LastAnswerHandler = questions =>
                {
                    // send statistics
                    var api = new ExerciseReportApi(model.EpisodeDetail.Id);
                    // Success is handled by OnExerciseReportComplete and failure by
                    // OnExerciseReportError, which only shows a toast, so the student can submit
                    // again.
                    api.CompleteHandler = OnExerciseReportComplete;
                    api.ErrorHandler = OnExerciseReportError;
                    api.StartPost(questions);
                }
            };

            // Clearing before adding keeps at most one exercise control in the container.
            // HideExerciseOption relies on that.
            ExerciseOptionContainer.Children.Clear();
            // A z-index of 10000 keeps the control above its siblings in the container.
            Panel.SetZIndex(exerciseControl, 10000);
            ExerciseOptionContainer.Children.Add(exerciseControl);


            // Restores the submitted state after a rebuild, for example on RoomInfo or PageTo. The
            // first stored answer with the current question id decides it, and HasSubmitted is
            // true only when that answer holds a non-null Answer.
            if (model.Exercise?.UserAnswers != null)
            {
                var answer = model.Exercise.UserAnswers.Values.FirstOrDefault(exercise => section.QuestionId == exercise.QuestionId);
                if (answer != null)
                {
                    exerciseControl.Context.HasSubmitted = answer.Answer != null;
                }
            }
        }

        private void OnExerciseReportError(HttpMessage obj)
        {
            ShowToast("提交失败，请重新提交");
        }

        /// <summary>
        /// Once the report is accepted, EndExerciseProto is sent and the statistics are cleared.
        /// The HTTP response is then forwarded to the engine on the engine loop.
        /// </summary>
        private void OnExerciseReportComplete(HttpMessage msg)
        {
            LiveEngineHelper.SendProto<EndExerciseProto>();
            TutorialExerciseStatisticsHelper.Clear();

            EngineLoop.RunInLoop(() =>
            {
                // A null response or one that is not a byte array sends nothing to the engine.
                if (!(msg.Response is byte[] result))
                {
                    return;
                }

                // A leading byte of 16 is prepended. A 3-byte response [a,b,c] becomes the 4-byte
                // buffer [16,a,b,c], and its length is sent with it.
                var data = new byte[result.Length + 1];
                data[0] = 16;
                result.CopyTo(data, 1);
                // The unmanaged buffer is allocated, sent and freed inside the same engine-loop
                // callback.
                var buffer = InteropHelper.AllocByteArray(data, false);
                EngineManager.SendUserData(buffer, data.Length);
                InteropHelper.FreeObject(buffer, data.GetType());
            });
        }

        /// <summary>
        /// Canvas hit testing is always turned back on. The control is only hidden, not removed,
        /// and only when the container holds exactly one child of the exercise control type.
        /// </summary>
        private void HideExerciseOption()
        {
            Canvas.IsHitTestVisible = true;
            if (ExerciseOptionContainer.Children.Count != 1)
            {
                return;
            }

            var exerciseControl = ExerciseOptionContainer.Children[0] as TutorialExerciseOptionControl;
            if (exerciseControl == null)
            {
                return;
            }

            exerciseControl.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// RoomInfo refreshes both teacher audio reception and the exercise panel from the latest
        /// room data.
        /// </summary>
        private void OnRoomInfo()
        {
            OnMemberShip();
            RefreshExercise();
        }

        /// <summary>
        /// An ExerciseStatus of 1 opens or rebuilds the exercise panel, and any other value closes
        /// it. PageTo therefore rebuilds the control on every page turn during an exercise.
        /// </summary>
        private void RefreshExercise()
        {
            var roomData = Context.DataModel;
            if (roomData.RoomInfo.ExerciseStatus == 1)
            {
                OnStartExercise();
            }
            else
            {
                OnEndExercise();
            }
        }

        private void OnStartClass()
        {
        }

        /// <summary>
        /// The exit is logged with reason endClass. The main window's flash object is set to this
        /// episode id before the page navigates back.
        /// </summary>
        private void OnEndClass()
        {
            RealTimeLogger.LogEvent("/tutorial/live/exitRoom",
                new Dictionary<string, string> {{"reason", "endClass"}});

            MainWindowProvider.ViewModel.SetFlashObject(_episode.Id);
            NavigateBack();
        }

        /// <summary>
        /// The action always runs on the UI thread. ReConnect shows the loading overlay, requests
        /// server content, then resets the view model. Goback navigates back, which cleans up
        /// first. An enum value not handled here throws.
        /// </summary>
        private void HandleErrorNeedToDo(ErrorNeedTodo todo)
        {
            UIHelper.RunInUIThread(_todo =>
            {
                switch (_todo)
                {
                    case ErrorNeedTodo.Goback:
                        NavigateBack();

                        break;
                    case ErrorNeedTodo.ReConnect:
                        ShowLoading();
                        Context.StartRequestServerContent();
                        Context.Reset();
                        break;
                    case ErrorNeedTodo.Ignore:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }, todo);
        }


        /// <summary>
        /// Here the error center is asked on the UI thread. The engine error and QoS paths ask it
        /// on the calling thread and marshal only the resulting action.
        /// </summary>
        private void OnApiError(ApiErrorMessage message)
        {
            UIHelper.RunInUIThread(() =>
            {
                var todo = ErrorCenter.OnApiError(message);
                this.HandleErrorNeedToDo(todo);
            });
        }

        private void OnEngineError(EngineErrorMessage message)
        {
            // Only login, TCP connection and engine creation failures stop the mic and teacher
            // input timers and destroy the engine on the engine loop. Every error code is still
            // logged and passed to the error center.
            if (message.ErrorCode == CombineErrorCode.LoginError
                || message.ErrorCode == CombineErrorCode.TcpConnectionError
                || message.ErrorCode == CombineErrorCode.CreateEngineFailed)
            {
                Context.LiveAssist.UnRegMicInputTimer();
                Context.LiveAssist.UnRegTeacherInputTimer();
                EngineLoop.RunInLoop(() => { EngineManager.Destroy(); });
            }
            // The logged errorCode is the numeric code's text followed by SubCode's text, so code
            // 5 with sub code 12 is logged as "512".
            var livecode = (int) message.ErrorCode;
            RealTimeLogger.LogEvent("/tutorial/live/exitRoom",
                new Dictionary<string, string> {{"errorCode", $"{livecode}{message.SubCode}"}});

            this.HandleErrorNeedToDo(ErrorCenter.OnEngineError(message, _episode.Id));
        }

        /// <summary>
        /// On the UI thread, audio sending, video capture and video transfer start in that order.
        /// The volume control is bound to the engine and seeded with the current speaker volume.
        /// The input timers are registered, and the error center is marked connected.
        /// </summary>
        private void OnEngineConnected(EngineMessage message)
        {
            UIHelper.RunInUIThread(() =>
            {
                TutorLiveEngineCenter.AudioStartSend();
                this.SetupVideoCapture();
                this.StartVideoTransfer();

                var engine = EngineManager.LiveEngineTuple;
                VolumeControl.EngineTuple = engine;

                uint volume = 0;
                engine.GetSpeakerVolume(ref volume);
                VolumeControl.VolumeValue = volume;

                Context.LiveAssist.RegTeacherInputTimer();
                Context.LiveAssist.RegMicInputTimer();

                ErrorCenter.EngineConnected = true;
            });
        }

        private void OnVideoInputDeviceChanged(EngineMessage message)
        {
            // The message data is the new camera count, which is passed on so SetupVideoCapture
            // uses it instead of querying the engine.
            var cameraCount = (int) message.Data;
            this.SetupVideoCapture(cameraCount);
        }

        /// <summary>
        /// The page cleans up and sends the logout message without navigating. Cleanup's guard
        /// makes a later unload harmless.
        /// </summary>
        private void OnKickout(KickoutMessage message)
        {
            Cleanup();
            KickoutCheckingAgent.SendLogoutMessage();
        }

        /// <summary>
        /// The default of -1 means the device count is read from the engine. With no engine nothing
        /// happens, and the stored camera count is left unchanged.
        /// </summary>
        private void SetupVideoCapture(int cameraCount = -1)
        {
            var engine = EngineManager.LiveEngineTuple;
            if (engine == null)
            {
                return;
            }

            var count = 0;
            if (cameraCount >= 0)
            {
                count = cameraCount;
                Context.LiveAssist.CameraCount = cameraCount;
            }
            else
            {
                count = engine.GetNumberOfCaptureDevices();
                Context.LiveAssist.CameraCount = count;
            }

            if (count > 0)
            {
                // A camera id already configured is kept, and no device is chosen.
                if (!string.IsNullOrEmpty(DeviceConfig.CameraId))
                {
                    return;
                }
                else
                {
                    var cameraId = string.Empty;
                    string scameraid = null;
                    string scameraname = null;
                    // The first device's name is the fallback. The first device whose id contains
                    // "front", ignoring case, replaces it and ends the loop. For ids ["usb",
                    // "Front HD"] the second device's name is used. The name, not the id, is what
                    // SetCaptureDeviceGuid receives.
                    for (var i = 0; i < count; i++)
                    {
                        TutorLiveEngineCenter.GetCaptureDeviceName(i, out scameraid, out scameraname);
                        if (i == 0)
                        {
                            cameraId = scameraname;
                        }
                        var name = scameraid;
                        if (!string.IsNullOrWhiteSpace(name) && name.IndexOf("front", StringComparison.CurrentCultureIgnoreCase) != -1)
                        {
                            CommonLogger.Info("getting capture device (front camera)");
                            cameraId = scameraname;
                            break;
                        }
                    }
                    CommonLogger.Info("setting capture device");
                    TutorLiveEngineCenter.SetCaptureDeviceGuid(cameraId);
                }
            }
            else
            {
                // With no cameras, the room is told the device (type 1) is closed and local video
                // sending stops.
                LiveEngineHelper.SendProto<CloseDeviceProto>(p =>
                {
                    p.MediaDeviceType = 1;
                    p.UserId = _userInfoService.User.Id;
                });

                this.StopVideoSend();
            }
        }

        private void StartVideoSend()
        {
            // Capture and the high-quality stream start only when the last counted camera total is
            // positive. The room is then told this user is sending media type 1.
            if (Context.LiveAssist.CameraCount > 0)
            {
                TutorLiveEngineCenter.VideoStartCapture();
                TutorLiveEngineCenter.VideoStartSend(TutorEngineAdapter.sylafen.StreamType.streamTypeHigh);

                LiveEngineHelper.SendProto<StartSendProto>(p =>
                {
                    p.MediaType = 1;
                    p.UserId = _userInfoService.User.Id;
                });
            }
        }

        /// <summary>
        /// Stops the stream before capture and always announces the stop, whether or not sending
        /// had started.
        /// </summary>
        private void StopVideoSend()
        {
            TutorLiveEngineCenter.VideoStopSend(TutorEngineAdapter.sylafen.StreamType.streamTypeHigh);
            TutorLiveEngineCenter.VideoStopCapture();

            LiveEngineHelper.SendProto<StopSendProto>(p =>
            {
                p.MediaType = 1;
                p.UserId = _userInfoService.User.Id;
            });
        }
        #endregion

        #region ILegacyPlayPage
        /// <summary>
        /// Each ILegacyPlayPage method below marshals its work onto the UI thread, so engine or
        /// network threads can call it.
        /// </summary>
        public void ShowLoading()
        {
            UIHelper.RunInUIThread(() =>
            {
                TutorLoading.Show(FullPageContainer, TutorLoadingStyle.Foreground);
            });
        }

        public void HideLoading()
        {
            UIHelper.RunInUIThread(() =>
            {
                TutorLoading.Hide(FullPageContainer);
                // Hiding the loading overlay also makes the view model's canvas accept input
                // again.
                Context.Canvas.IsHitTestVisible = true;
            });
        }

        public void ShowToast(string message, bool autoHide = true)
        {
            UIHelper.RunInUIThread(() =>
            {
                TutorToastMessage.Show(ToastContainer, message, autoHide);
            });
        }

        public void HideToast()
        {
            UIHelper.RunInUIThread(() =>
            {
                TutorToastMessage.Hide(ToastContainer);
            });
        }

        public MessageBoxResult ShowMessageBox(string content, string title = "", string leftBtnContent = "",
            string rightBtnContent = "", Action leftBtnAction = null,
            Action rightBtnAction = null, TutorMessageBoxType type = TutorMessageBoxType.Ok,
            TutorMessageBoxPriority priority = TutorMessageBoxPriority.Normal)
        {
            // Invoke runs synchronously on the UI dispatcher, so the caller blocks until the
            // message box returns its result.
            return (MessageBoxResult)DispatcherHelper.UIDispatcher.Invoke(new Func<MessageBoxResult>(() =>
            {
                return TutorMessageBox.Show(this.GetContainerWindow(), content, title, leftBtnContent, rightBtnContent,
                    leftBtnAction, rightBtnAction, type, priority);
            }));
        }

        /// <summary>
        /// Idempotent teardown shared by unload, NavigateBack and kickout. It stops video sending,
        /// drops every messenger registration, resets the locator's view models, and then cleans up
        /// this view model.
        /// </summary>
        public void Cleanup()
        {
            if (_isCleanedUp)
            {
                return;
            }

            _isCleanedUp = true;

            StopVideoSend();

            Messenger.Default.Unregister(this);
            LiveViewModelLocator.Reset();
            Context.Cleanup();
        }

        public bool OnPageKillFocus()
        {
            return VolumeControl.OnVolumeControlKillFocus();
        }

        public bool HitTest(Point pt)
        {
            return false;
        }
        #endregion

        #region UI Hander

        /// <summary>
        /// The keynote area is given a 16:9 height derived from the new width, so a width of 1280
        /// gives a height of 720. The strokes are redrawn with the canvas's actual width and that
        /// height.
        /// </summary>
        private void CanvasOnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            var height = e.NewSize.Width * 9 / 16;
            Context.PdfContent.InitKeynoteAreaSize(e.NewSize.Width, height);
            Context.Canvas.RedrawStrokes(Canvas.ActualWidth, height);
        }

        /// <summary>
        /// Cleanup runs on the caller's thread before navigation. GoBack is marshalled to the UI
        /// thread and skipped when the page has no NavigationService.
        /// </summary>
        private void NavigateBack()
        {
            CommonLogger.Info("logic page cleanup on navigate back");
            Cleanup();

            UIHelper.RunInUIThread(() =>
            {
                NavigationService?.GoBack();
            });
        }

        /// <summary>
        /// Closes the containing window, or does nothing if the page is not hosted in one. Unload
        /// handling then performs the teardown.
        /// </summary>
        private void ExitButton_OnClick(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this)?.Close();
        }
        #endregion

        /// <summary>
        /// Releases only the init event and clears the reference. Messenger and engine teardown
        /// stay with Cleanup.
        /// </summary>
        public void Dispose()
        {
            LiveInitFinishedEvent.Dispose();
            LiveInitFinishedEvent = null;
        }
    }
}
