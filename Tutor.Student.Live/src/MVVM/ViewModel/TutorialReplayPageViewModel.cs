/*
 * Drives a tutorial-room replay page. The constructor builds the PDF, canvas and status sub view
 * models and a replay-mode command dispatcher, and StartReplay runs a ReplayEnterRoomAgent whose
 * completion creates the ReplayPlayer from the replay info. Incoming protos reach OnProtoMessage,
 * where room info, membership and section updates change DataModel and the sub view models, and a
 * reset snapshot is re-emitted as a RoomInfo message. After a seek, the simulated room's snapshot
 * goes the same way and the replay engine is asked to confirm the reset. ElapsedTime and
 * DurationTime expose the playback position for binding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Ioc;
using Tutor.Foundation.Json;
using Tutor.Foundation.Service;
using Tutor.Logic.ViewModel;
using Tutor.Student.Model;
using Tutor.Student.MVVM.SubViewModel;
using Tutor.Student.MVVM.Model;
using Tutor.Foundation.Proto;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.Student.Agent;
using Tutor.Student.Replay;
using Tutor.Foundation.Thread;
using TutorProto = Tutor.Foundation.Proto.TutorProto;

namespace Tutor.Student.MVVM.ViewModel
{
    public class TutorialReplayPageViewModel : TutorRoomPageViewModel<TutorialRoomPageModel>, IEngineMessageHandler, IProtoMessageHandler, IReplayPlayerMessageHandler
    {
        public ReplayPlayer Player { get; private set; }

        public TutorialPdfContentSubViewModel PdfContent { get; private set; }
        public TutorialCanvasSubViewModel Canvas { get; private set; }

        public TutorialStatusSubViewModel LessonStatus { get; }

        public long InitialNpt { get; set; }
        public double InitialProgress { get; set; }

        /// <summary>
        /// 当前进度 xx%
        /// </summary>
        public double CurrentProgress {
            // Returns a fraction, not a percent value: ElapsedTime 30000 with DurationTime 120000
            // gives 0.25; a zero or negative duration returns 0 instead of NaN or infinity. It
            // raises no change notification of its own.
            get => DurationTime > 0 ? (double)ElapsedTime / DurationTime : 0;
        }

        private long _durationTime;
        public long DurationTime
        {
            get => _durationTime;
            set => Set(() => DurationTime, ref _durationTime, value);
        }

        private string _episodeTitle;
        public string EpisodeTitle
        {
            get => _episodeTitle;
            set => Set(() => EpisodeTitle, ref _episodeTitle, value);
        }

        private long _elapsedTime;
        public long ElapsedTime {
            get => _elapsedTime;
            set {
                // Clamps to the range 0 to DurationTime: with DurationTime 60000, setting -5
                // stores 0 and 70000 stores 60000. Unlike Set, the notification is raised on every
                // assignment, even when the value is unchanged.
                _elapsedTime = Math.Min(Math.Max(0, value), DurationTime);
                RaisePropertyChanged("ElapsedTime"); // UpdateElapsedTime are invoked frequently, faster
            }
        }

        private double _volumeValue;
        public double VolumeValue
        {
            get => _volumeValue;
            set => Set(() => VolumeValue, ref _volumeValue, value);
        }

        private RelayCommand _switchMode;

        public RelayCommand SwitchMode
        {
            get
            {
                return _switchMode ?? (_switchMode = new RelayCommand(() => {
                    NightMode = !NightMode;
                }));
            }
        }

        private bool _nightMode;

        public bool NightMode
        {
            get => _nightMode;
            set => Set(() => NightMode, ref _nightMode, value);
        }

        private readonly IEpisodeService _episodeService;
        private readonly ILoadingService _loadingService;
        EpisodeReplayInfoVo _replayInfo;
        readonly ReplayEnterRoomAgent _replayAgent;
        int _playSpeedIndex = 1;
        private IReplayPlayerStarvingStateChangedAware _replayStarvingAware;

        private BaseCommandDispatcher _commandDispatcher;

        /// <summary>
        /// Backed by _playSpeedIndex, which starts at 1; reading or writing it raises no change
        /// notification.
        /// </summary>
        public int PlaySpeedIndex
        {
            get => _playSpeedIndex;
            set => _playSpeedIndex = value;
        }

        [PreferredConstructor]
        public TutorialReplayPageViewModel(IEpisodeService episodeService, ILoadingService loadingService, IReplayPlayerStarvingStateChangedAware starvingStateChangedAware) : base(new TutorialRoomPageModel { EpisodeDetail = episodeService.EpisodeDetail })
        {
            _episodeService = episodeService;
            _loadingService = loadingService;
            _replayStarvingAware = starvingStateChangedAware;

            EpisodeDetailVo ep = _episodeService.EpisodeDetail;

            PdfContent = new TutorialPdfContentSubViewModel(this, _loadingService);
            Canvas = new TutorialCanvasSubViewModel(this);
            LessonStatus = new TutorialStatusSubViewModel(isReplay: true);
            EpisodeTitle = _episodeService.EpisodeDetail.Name;

            SubViewModels = new List<GaldaVanViewModelBase>
            {
                PdfContent,
                Canvas,
                LessonStatus
            };

            // The dispatcher's outputs are this view model's notify callbacks; the same instance
            // is handed to the agent now and to the player later, which dispatches its protos
            // through it.
            _commandDispatcher = new TutorialCommandDispatcher(NotifyProtoMessage, NotifyError, NotifyEngineMessage)
            {
                Replay = true // for disable stroke
            };

            _replayAgent = new ReplayEnterRoomAgent(ep, _commandDispatcher)
            {
                CompleteHandler = OnReplayEnterRoomAgentComplete,
                ErrorHandler = OnReplayEnterRoomAgentError
            };
            
            AddToCleanupList(_replayAgent);
        }

        private void OnReplayEnterRoomAgentError(ApiErrorMessage msg)
        {
            Messenger.Default.Send(msg);
        }

        [Obsolete("Design only", true)]
        public TutorialReplayPageViewModel() : base(new TutorialRoomPageModel())
        {

        }

        /// <summary>
        /// Destroys any existing player first so a restart does not leave an old player running
        /// alongside the new one; the new player is created only when the agent reports completion.
        /// </summary>
        public void StartReplay()
        {
            DestroyPlayer();

            _replayAgent?.StartAgent();
        }

        private void OnReplayEnterRoomAgentComplete(EpisodeReplayInfoVo info)
        {
            _replayInfo = info;
            DurationTime = _replayInfo.DurationMs;
            // DurationTime must be set first because the fallback reads it. An explicit positive
            // InitialNpt wins; otherwise the start comes from InitialProgress as a fraction, e.g.
            // 0.5 with DurationMs 3600000 starts at 1800000.
            InitialNpt = InitialNpt > 0 ? InitialNpt : (long)(InitialProgress * DurationTime);
            Player = new ReplayPlayer(_commandDispatcher.DispatchProto, NotifyReplayPlayerMessage, info, _replayAgent.ReplayDataAgent, SimulateRoomType.Tutorial, InitialNpt, _replayStarvingAware, _episodeService);
        }

        /// <summary>
        /// Stores the room info and its keynotes in DataModel, then refreshes the teacher-in-room
        /// flag and the PDF pages from the model before starting audio.
        /// </summary>
        private void OnRoomInfo(TutorProto.RoomInfoProto roomInfo)
        {
            var roomModel = DataModel;
            roomModel.RoomInfo = roomInfo;
            roomModel.KeynoteInfo = roomInfo.KeynoteInfo;

            LessonStatus.TeacherInRoom = roomModel.TeacherInRoom;
            PdfContent.HandleKeynotes(roomModel.KeynoteInfo, roomModel.CurrentPageId);
            var target = roomInfo.Student;
            // A Student value of 0 falls back to the logged-in user's id as the audio target.
            if (target == 0)
            {
                target = SimpleIoc.Default.GetInstance<IUserInfoService>().User.Id;
            }
            TutorLiveEngineCenter.AudioStartPlay(target);
        }

        private void OnMemberShip(TutorProto.MembershipProto proto)
        {
            TutorialRoomPageModel tutorialRoomModel = DataModel;
            // Membership that arrives before any room info is dropped rather than applied to an
            // empty model.
            if (tutorialRoomModel.RoomInfo == null) return;
            tutorialRoomModel.UpdateMembership(proto);

            LessonStatus.TeacherInRoom = tutorialRoomModel.TeacherInRoom;
        }

        private void UpdateSection(TutorProto.UpdateSectionProto proto)
        {
            // The null-conditional chain makes this a no-op when no model or keynote info is
            // present yet.
            DataModel?.KeynoteInfo?.UpdateSections(proto);
        }

        public override void Cleanup()
        {
            // Engine teardown is handed to the engine loop before the base cleanup runs.
            EngineLoop.RunInLoop(EngineManager.Destroy);

            base.Cleanup();
        }

        #region IProtoMessageHandler

        public void OnProtoMessage(ProtoMessage message)
        {
            var proto = message.ProtoTuple.Proto;
            switch (message.CommandType)
            {
                case CommandType.RoomInfo:
                    OnRoomInfo((TutorProto.RoomInfoProto)proto);
                    break;
                case CommandType.MemberShip:
                    OnMemberShip((TutorProto.MembershipProto)proto);
                    break;
                case CommandType.UpdateSection:
                    UpdateSection((TutorProto.UpdateSectionProto)proto);
                    break;
                case CommandType.TutorRoomSnapshot:
                    OnRoomSnapshot((TutorProto.RoomSnapshotProto)proto);
                    break;
            }
        }

        void UpdateRoomSnapshot(TutorProto.RoomSnapshotProto roomSnapshot)
        {
            if(roomSnapshot == null)
            {
                return;
            }
            // Wraps the snapshot's RoomInfo as a RoomInfo command so it is handled like ordinary
            // room info; a null snapshot is skipped above.
            NotifyProtoMessage(new ProtoMessage(new ProtoUnknown(CommandType.RoomInfo, roomSnapshot.RoomInfo)));
        }

        void OnRoomSnapshot(TutorProto.RoomSnapshotProto proto)
        {
            // Only snapshots flagged Reset are applied; all others are ignored.
            if (proto.Reset)
            {
                UpdateRoomSnapshot(proto);
            }
        }
        #endregion

        #region IReplayMessageHandler

        public void OnReplayMessage(ReplayPlayerMessage message)
        {
            switch (message.MessageType)
            {
                case ReplayPlayerMessageType.SeekFinished:
                    // The cast assumes the simulated room is a TutorialReplaySimulateRoom,
                    // matching the SimulateRoomType.Tutorial the player was created with; other
                    // message types are ignored.
                    OnSeekFinished((TutorialReplaySimulateRoom)message.SimulateRoom);
                    break;
                default: break;
            }
        }

        public void OnSeekFinished(TutorialReplaySimulateRoom simulateRoom)
        {
            if(simulateRoom == null)
            {
                return;
            }
            // Rebuilds the page from the simulated room's snapshot first, then confirms the reset
            // to the replay engine if one exists.
            UpdateRoomSnapshot(simulateRoom.ResultRoomSnapshot());
            EngineManager.ReplayEngineTuple?.ConfirmReset();
        }
        #endregion

        #region Change Play State

        public void DestroyPlayer()
        {
            Player?.DestroyPlayer();
            Player = null;
        }

        public void UpdateElapsedTime()
        {
            // Keeps the previous ElapsedTime when there is no player; the setter clamps the
            // player's value into the duration range.
            ElapsedTime = Player?.CurrentElapsedTime() ?? ElapsedTime;
        }

        #endregion

        public void OnEngineMessage(EngineMessage message)
        { }
    }
}
