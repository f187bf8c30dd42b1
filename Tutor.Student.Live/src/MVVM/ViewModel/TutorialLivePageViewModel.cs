/*
 * The one-to-one live room: enters the room through LiveEnterRoomAgent with a tutorial dispatcher,
 * keeps the room info, membership and sections in the room model, plays the teacher's audio, and
 * tells the page when the room is already in an exercise.
 */
using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Service;
using Tutor.Foundation.Thread;
using Tutor.Logic.Agent;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;
using Tutor.Student.Model;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.MVVM.SubViewModel;
using TutorProto = Tutor.Foundation.Proto.TutorProto;

namespace Tutor.Student.MVVM.ViewModel
{
    public class TutorialLivePageViewModel : TutorRoomPageViewModel<TutorialRoomPageModel>, IProtoMessageHandler, ILivePageViewModel
    {
        // RoomInfo.ExerciseStatus while an exercise runs (TutorialReplaySimulateRoom sets it so).
        private const int ExerciseStarted = 1;

        /// <summary>
        /// Null only in a design instance, which StartRequestServerContent guards against.
        /// </summary>
        private readonly LiveEnterRoomAgent _liveEnterRoomAgent;

        /// <summary>
        /// Raised only from OnRoomInfo, and only when the room info shows a running exercise.
        /// </summary>
        public event Action OnExerciseBegin;

        public TutorialAssistSubViewModel LiveAssist { get; }
        public TutorialPdfContentSubViewModel PdfContent { get; }
        public TutorialCanvasSubViewModel Canvas { get; }
        public TutorialStatusSubViewModel LessonStatus { get; }

        private string _episodeTitle;
        public string EpisodeTitle
        {
            get => _episodeTitle;
            set => Set(() => EpisodeTitle, ref _episodeTitle, value);
        }

        /// <summary>
        /// The model gets the episode detail before any sub view model is built, because three of
        /// them receive this view model.
        /// </summary>
        [PreferredConstructor]
        public TutorialLivePageViewModel(IEpisodeService episodeService, IUserInfoService userInfoService, ILoadingService loadingService)
            : base(new TutorialRoomPageModel { EpisodeDetail = episodeService.EpisodeDetail })
        {
            LiveAssist = new TutorialAssistSubViewModel(this);
            PdfContent = new TutorialPdfContentSubViewModel(this, loadingService);
            Canvas = new TutorialCanvasSubViewModel(this);
            LessonStatus = new TutorialStatusSubViewModel(false);
            EpisodeTitle = episodeService.EpisodeDetail.Name;

            SubViewModels = new List<GaldaVanViewModelBase>
            {
                LiveAssist,
                PdfContent,
                Canvas,
                LessonStatus
            };

            // Dispatcher output comes back through the base's Notify methods.
            var dispatcher = new TutorialCommandDispatcher(NotifyProtoMessage, NotifyError, NotifyEngineMessage);
            // The signed-in user's id goes to the agent. Errors are broadcast on the default
            // messenger to every recipient of their type.
            _liveEnterRoomAgent = new LiveEnterRoomAgent(episodeService.EpisodeDetail, dispatcher, userInfoService.User.Id)
            {
                ErrorHandler = msg => Messenger.Default.Send(msg)
            };
            AddToCleanupList(_liveEnterRoomAgent);
        }

        [Obsolete("Design only", true)]
        public TutorialLivePageViewModel() : base(new TutorialRoomPageModel())
        {
        }

        /// <summary>
        /// The constructor does not start the agent; the room is entered only when this is called.
        /// </summary>
        public void StartRequestServerContent()
        {
            _liveEnterRoomAgent?.StartAgent();
        }

        public void OnProtoMessage(ProtoMessage message)
        {
            var proto = message.ProtoTuple.Proto;
            // Command types not listed here are ignored.
            switch (message.CommandType)
            {
                case CommandType.RoomInfo:
                    OnRoomInfo((TutorProto.RoomInfoProto) proto);
                    break;
                case CommandType.MemberShip:
                    OnMemberShip((TutorProto.MembershipProto) proto);
                    break;
                case CommandType.UpdateSection:
                    // An UpdateSection that comes before any room info is dropped, because
                    // KeynoteInfo is still null.
                    DataModel.KeynoteInfo?.UpdateSections((TutorProto.UpdateSectionProto) proto);
                    break;
                case CommandType.StartClass:
                    // Nothing here sets it back to false except a later RoomInfo whose StartTime
                    // is 0.
                    LessonStatus.ClassStarted = true;
                    break;
                case CommandType.OpenDevice:
                    OnOpenDevice((TutorProto.OpenDeviceProto) proto);
                    break;
                case CommandType.CloseDevice:
                    OnCloseDevice((TutorProto.CloseDeviceProto) proto);
                    break;
                case CommandType.StartSend:
                    OnStartSend((TutorProto.StartSendProto) proto);
                    break;
                case CommandType.StopSend:
                    OnStopSend((TutorProto.StopSendProto) proto);
                    break;
            }
        }

        // The teacher's camera (media device type 1) and sending, after the room info.
        private void OnOpenDevice(TutorProto.OpenDeviceProto proto)
        {
            // A device of another user or of another type changes nothing.
            if (proto.MediaDeviceType == 1 && proto.UserId == LiveAssist.TeacherId)
            {
                LiveAssist.TeacherCameraAvailable = true;
            }
        }

        private void OnCloseDevice(TutorProto.CloseDeviceProto proto)
        {
            if (proto.MediaDeviceType == 1 && proto.UserId == LiveAssist.TeacherId)
            {
                LiveAssist.TeacherCameraAvailable = false;
            }
        }

        private void OnStartSend(TutorProto.StartSendProto proto)
        {
            // The sending flag is not tied to a device type; only the user id decides it.
            if (proto.UserId == LiveAssist.TeacherId)
            {
                LiveAssist.TeacherVideoSending = true;
            }
        }

        private void OnStopSend(TutorProto.StopSendProto proto)
        {
            if (proto.UserId == LiveAssist.TeacherId)
            {
                LiveAssist.TeacherVideoSending = false;
            }
        }

        /// <summary>
        /// A RoomInfo snapshot overwrites the teacher flags set by earlier device and send
        /// messages.
        /// </summary>
        private void OnRoomInfo(TutorProto.RoomInfoProto roomInfo)
        {
            // Stored first, because TeacherInRoom and CurrentPageId below are read from the model.
            DataModel.RoomInfo = roomInfo;
            DataModel.KeynoteInfo = roomInfo.KeynoteInfo;

            LessonStatus.TeacherInRoom = DataModel.TeacherInRoom;
            LessonStatus.ClassStarted = roomInfo.StartTime != 0;
            LiveAssist.TeacherCameraAvailable = roomInfo.TeacherCameraAvailable;
            LiveAssist.TeacherVideoSending = roomInfo.TeacherVideoSending;
            PdfContent.HandleKeynotes(DataModel.KeynoteInfo, DataModel.CurrentPageId);
            // Audio starts for the episode's teacher on every RoomInfo received.
            TutorLiveEngineCenter.AudioStartPlay(DataModel.EpisodeDetail.Teacher.Id);

            // ExerciseStatus 1 raises the event; other values raise nothing.
            if (roomInfo.ExerciseStatus == ExerciseStarted)
            {
                OnExerciseBegin?.Invoke();
            }
        }

        private void OnMemberShip(TutorProto.MembershipProto proto)
        {
            // Membership changes that come before the first RoomInfo are ignored, not queued.
            if (DataModel.RoomInfo == null) return;
            DataModel.UpdateMembership(proto);
            LessonStatus.TeacherInRoom = DataModel.TeacherInRoom;
        }

        public override void Cleanup()
        {
            // Engine destruction is handed to EngineLoop.RunInLoop, and the base cleanup runs
            // after that.
            EngineLoop.RunInLoop(EngineManager.Destroy);
            base.Cleanup();
        }
    }
}
