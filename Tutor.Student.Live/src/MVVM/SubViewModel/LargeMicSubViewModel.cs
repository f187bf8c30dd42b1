/*
 * Tracks the mic queue of a large live room for a student client and drives the matching
 * audio/video streams. Room protocol messages, camera-device engine messages and replay seek
 * results are turned into bindable state: whether the queue is open, the apply count, whether this
 * user is applying or on mic, and the current on-mic user. Room info, enter results and snapshots
 * all go through OnRoomInfo. MicQueueInfo.UserId is the one record of who is on mic, and
 * OnUserOnMic and OnUserOffMic start or stop streams and the 200 ms speaking-level timer only when
 * that id changes. In replay, these handlers use engine play calls instead of receive calls and do
 * not start sending.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.Extension;
using Tutor.Foundation.Proto.LargeProto;
using Tutor.Foundation.Service;
using Tutor.Foundation.Thread;
using Tutor.Foundation.Util;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;
using Tutor.Student.MVVM.Model;
using TutorEngineAdapter.sylafen;
using Tutor.Logic.RealTimeLog;

namespace Tutor.Student.MVVM.SubViewModel
{
    public class LargeMicSubViewModel : TutorViewModelBase, IProtoMessageHandler, IEngineMessageHandler, IReplayPlayerMessageHandler
    {
        private const int RandomMicMode = 1; // the proto's RANDOM work mode
        private readonly IEpisodeService _episodeService;
        private readonly ITeamService _teamService;
        private readonly IUserInfoService _userInfoService;

        private int _userApplyCount;
        public int UserApplyCount
        {
            get { return _userApplyCount; }
            set { Set(() => UserApplyCount, ref _userApplyCount, value); }
        }

        private bool _isApplyingMic;
        public bool IsApplyingMic
        {
            get { return _isApplyingMic; }
            set { Set(() => IsApplyingMic, ref _isApplyingMic, value); }
        }

        private bool _isMicqueueOn;
        public bool IsMicqueueOn
        {
            get { return _isMicqueueOn; }
            // Setting the queue off also clears IsApplyingMic, so a closed queue never leaves an
            // application showing as pending.
            set
            {
                if (value == false)
                {
                    IsApplyingMic = false;
                }
                Set(() => IsMicqueueOn, ref _isMicqueueOn, value);
            }
        }

        private bool _isVideoMic;
        public bool IsVideoMic
        {
            get { return _isVideoMic; }
            set { Set(() => IsVideoMic, ref _isVideoMic, value); }
        }

        private int _applyIndex;
        public int ApplyIndex
        {
            get { return _applyIndex; }
            set { Set(() => ApplyIndex, ref _applyIndex, value); }
        }

        public bool PrevMeOnMic { get; set; }

        private bool _meOnMic;
        public bool MeOnMic
        {
            get { return _meOnMic; }
            // UpdateMicToast runs before Set so it can compare the incoming value with
            // PrevMeOnMic. PrevMeOnMic is then updated, so a toast appears only on a real
            // transition; for example, setting true twice shows one toast.
            set
            {
                UpdateMicToast(value);

                Set(() => MeOnMic, ref _meOnMic, value);

                PrevMeOnMic = MeOnMic;
            }
        }

        public MicQueueInfo MicQueueInfo { get; set; }

        private RelayCommand _micCommand;
        public RelayCommand MicCommand
        {
            get
            {
                // The command is created lazily and toggles on IsApplyingMic. It does not change
                // IsApplyingMic itself; that flag flips when the apply or cancel result or a user
                // mic state message arrives. A cancel names the user as their own target.
                return _micCommand ?? (_micCommand = new RelayCommand(
                    () =>
                    {
                        if (!IsApplyingMic)
                        {
                            LiveEngineHelper.SendProto<ApplyMicProto>(p =>
                                                                        {
                                                                            p.UserEntry = MyUserEntry();
                                                                        });
                        }
                        else
                        {
                            LiveEngineHelper.SendProto<CancelMicProto>(p =>
                                                                        {
                                                                            p.UserEntry = MyUserEntry();
                                                                            p.TargetUserEntry = p.UserEntry;
                                                                        });
                        }
                    }));
            }
        }

        #region Toast Prop

        private bool _showMicToast;
        public bool ShowMicToast
        {
            get { return _showMicToast; }
            set { Set(() => ShowMicToast, ref _showMicToast, value); }
        }

        private string _micToastContent;
        public string MicToastContent
        {
            get { return _micToastContent; }
            set { Set(() => MicToastContent, ref _micToastContent, value); }
        }

        #endregion Toast Prop

        #region Constructor

        /// <summary>
        /// Services are resolved from the default SimpleIoc container, so they must be registered
        /// before this view model is built. MicQueueInfo is created here so handlers can read its
        /// UserId without a null check.
        /// </summary>
        public LargeMicSubViewModel()
        {
            _episodeService = SimpleIoc.Default.GetInstance<IEpisodeService>();
            _teamService = SimpleIoc.Default.GetInstance<ITeamService>();
            _userInfoService = SimpleIoc.Default.GetInstance<IUserInfoService>();

            MicQueueInfo = new MicQueueInfo();
        }

        #endregion Constructor

        public override void Cleanup()
        {
            // Removes the speaking-level handler so TimerCenter stops calling into this instance
            // after cleanup.
            UnRegOnMicTimer();

            base.Cleanup();
        }

        /// <summary>
        /// Each case casts the payload to the proto type that matches its command. Enter results
        /// carry a RoomInfo that is handled exactly like a room info message, and unlisted commands
        /// are ignored.
        /// </summary>
        public void OnProtoMessage(ProtoMessage message)
        {
            var proto = message.ProtoTuple.Proto;
            switch (message.CommandType)
            {
                case CommandType.LargeRoomInfo:
                    OnRoomInfo((RoomInfoProto)proto);
                    break;
                case CommandType.LargeRoomApplyMicState:
                    OnRoomApplyMicState((RoomApplyMicStateProto)proto);
                    break;
                case CommandType.LargeRoomOnMicState:
                    OnRoomOnMicState((RoomOnMicStateProto)proto);
                    break;
                case CommandType.LargeCancelAllMic:
                    OnCancelAllMic();
                    break;
                case CommandType.LargeApproveMic:
                    OnApproveMic((ApproveMicProto)proto);
                    break;
                case CommandType.LargeCancelMic:
                    OnCancelMic((CancelMicProto)proto);
                    break;
                case CommandType.LargeApplyMicResult:
                    OnApplyMicResult((ApplyMicResultProto)proto);
                    break;
                case CommandType.LargeCancelMicResult:
                    OnCancelMicResult((CancelMicResultProto)proto);
                    break;
                case CommandType.LargeUserMicState:
                    OnUserMicState((UserMicStateProto)proto);
                    break;
                case CommandType.LargeRoomSnapshot:
                    OnRoomSnapshot((RoomSnapshotProto)proto);
                    break;
                case CommandType.LargeStudentEnterResult:
                    OnRoomInfo(((StudentEnterResultProto)proto).RoomInfo);
                    break;
                case CommandType.LargeMentorEnterResult:
                    OnRoomInfo(((MentorEnterResultProto)proto).RoomInfo);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Builds this user's entry from the user and team services. With no team, TeamId is 0 and
        /// TeamName is empty. The nickname is then replaced with the entry's formatted user name.
        /// </summary>
        public UserEntryProto MyUserEntry()
        {
            var info = new UserEntryProto
            {
                Nickname = _userInfoService.User.Nickname ?? string.Empty,
                UserId = _userInfoService.User.Id,
                AvatarId = _userInfoService.User.Avatar,
                TeamId = _teamService.Team?.TeamId ?? 0,
                TeamName = _teamService.Team?.Name ?? string.Empty
            };
            info.Nickname = info.FormatedUserName();
            return info;
        }

        /// <summary>
        /// Apply state is applied before on-mic state. A null apply state is skipped, while a null
        /// on-mic state only clears MeOnMic.
        /// </summary>
        public void OnRoomInfo(RoomInfoProto proto)
        {
            OnRoomApplyMicState(proto.RoomApplyMicState);
            OnRoomOnMicState(proto.RoomOnMicState);
        }

        private void OnRoomApplyMicState(RoomApplyMicStateProto proto)
        {
            if (proto == null)
            {
                return;
            }
            IsVideoMic = proto.ApplyMicType == MicType.Video;
            UserApplyCount = proto.ApplyCount;
            IsMicqueueOn = proto.On;
            // A closed queue also unchecks the toggle button that hides the mic area.
            if (!IsMicqueueOn) {
                ToggleMicButtonChecked = false;
            }
        }

        public void OnRoomOnMicState(RoomOnMicStateProto proto)
        {
            // The previous on-mic id is captured before any change, because OnUserOffMic and
            // OnUserOnMic both rewrite MicQueueInfo.
            var prevOnMic = MicQueueInfo.UserId;
            // With no on-mic state, only MeOnMic is cleared; MicQueueInfo and any running stream
            // are left as they are.
            if (proto == null)
            {
                    MeOnMic = false;
                return;
            }

            MeOnMic = proto.OnMicUser?.UserId == _userInfoService.User.Id;
            // A change of on-mic user, including to nobody, first takes the old user off: their
            // stream stops and MicQueueInfo is reset. For example, with user 12 on mic and a state
            // naming 34, OnUserOffMic(12) runs, then OnUserOnMic(34). A state naming 12 again
            // skips the off step, and OnUserOnMic only refreshes the info.
            if (prevOnMic > 0)
            {
                if (proto.OnMicUser?.UserId != MicQueueInfo.UserId)
                {
                    OnUserOffMic(prevOnMic);
                }
            }
            if (proto.OnMicUser != null)
            {
                // The random flag is forwarded so MicQueueInfo can record a randomly picked user.
                var isRandom = proto.Mode == RandomMicMode;
                OnUserOnMic(proto.OnMicUser, isRandom);
            }
        }

        /// <summary>
        /// Handles this user's own queue position. Being on mic puts the user's own entry on mic as
        /// non-random.
        /// </summary>
        private void OnUserMicState(UserMicStateProto proto)
        {
            IsApplyingMic = proto.Applied;
            ApplyIndex = proto.ApplyIndex;
            if (proto.OnMic)
            {
                OnUserOnMic(MyUserEntry(), false);
            }
        }

        private void OnCancelAllMic()
        {
            // Stops whichever stream this client had. Sending stops only if this user was the
            // recorded on-mic user in a live room; every other case, replay included, stops
            // receiving. The timer and queue info are then cleared.
            var userId = _userInfoService.User.Id;
            var prevOnMicUserId = MicQueueInfo.UserId;
            if (prevOnMicUserId == userId && !IsReplay) {
                StopSend();
            } else {
                StopReceive();
            }
            UnRegOnMicTimer();
            MicQueueInfo.Reset();
            MeOnMic = false;
            IsApplyingMic = false;
        }

        private void OnApproveMic(ApproveMicProto proto)
        {
            OnUserOnMic(proto.TargetUserEntry);
        }

        private void OnUserOnMic(UserEntryProto proto, bool isRandom = false)
        {
            var userId = _userInfoService.User.Id;
            var newOnMicUserId = proto.UserId;
            // isDiff is computed before MicQueueInfo is updated, because the update overwrites the
            // id it compares against.
            var isDiff = newOnMicUserId != MicQueueInfo.UserId;
            MeOnMic = userId == newOnMicUserId;
            // The random flag is kept only in a live room.
            MicQueueInfo.UpdateWithUserEntryOnMic(proto, !IsReplay && isRandom);
            // The on-mic user's camera flag is copied unless this user is on mic without video
            // interaction; in that case the previous value is kept.
            if (ShouldInteractWithVideo || !MeOnMic) {
                OnMicUserCamaraAvailable = proto.CameraAvailable;
            }
            // Re-announcing the same user only refreshes the info. It does not restart streams,
            // register the timer twice or log again.
            if (!isDiff)
            {
                return;
            }
            // This must run after UpdateWithUserEntryOnMic, because StartReceive reads the new
            // MicQueueInfo.UserId as the sender to receive.
            if (!IsReplay)
            {
                if (MeOnMic)
                {
                    StartSend();
                }
                else
                {
                    StartReceive();
                }
            }
            else
            {
                StartReceive();
            }
            // Registered only on a change of user, and paired with the removals in the off-mic,
            // cancel-all, reset and cleanup paths.
            RegOnMicTimer();
            var eventId = "/event/lessonRoom/micStatus";
            var value = new Dictionary<string, string>();
            value.Add("MicStatus", "Online");
            value.Add("micUserId ", newOnMicUserId.ToString());
            RealTimeLogger.LogEvent(eventId, value);
            CommonLogger.Info($"{newOnMicUserId} OnMic");
        }

        private void OnCancelMic(CancelMicProto proto)
        {
            OnUserOffMic(proto.TargetUserEntry.UserId);
        }

        private void OnUserOffMic(int userId)
        {
            // The camera flag returns to its default of true whenever anyone goes off mic.
            OnMicUserCamaraAvailable = true;
            // This user's own flags are cleared even if this user is not the recorded on-mic user.
            if(userId == _userInfoService.User.Id)
            {
                MeOnMic = false;
                IsApplyingMic = false;
            }
            // Only the recorded on-mic user goes on to stop streams and reset the queue info;
            // anyone else stops here.
            if (userId != MicQueueInfo.UserId)
            {
                return;
            }
            UnRegOnMicTimer();
            // StopReceive reads MicQueueInfo.UserId, so the reset must come after the streams are
            // stopped.
            if (!IsReplay)
            {
                if (userId == _userInfoService.User.Id)
                {
                    StopSend();
                }
                else
                {
                    StopReceive();
                }
            }
            else
            {
                StopReceive();
            }
            MicQueueInfo.Reset();
            var eventId = "/event/lessonRoom/micStatus";
            var value = new Dictionary<string, string>();
            value.Add("MicStatus", "Offline");
            value.Add("micUserId ", userId.ToString());
            RealTimeLogger.LogEvent(eventId, value);
            CommonLogger.Info($"{userId} OffMic");
        }

        private void OnApplyMicResult(ApplyMicResultProto proto)
        {
            // A result of 0 marks the application as accepted. A null proto gives null, which is
            // not 0, so nothing changes.
            if (proto?.Result == 0)
            {
                IsApplyingMic = true;
            }
        }

        private void OnCancelMicResult(CancelMicResultProto proto)
        {
            if (proto?.Result == 0)
            {
                IsApplyingMic = false;
            }
        }

        private void OnRoomSnapshot(RoomSnapshotProto proto)
        {
            // Only snapshots flagged as a reset are applied; other snapshots are ignored.
            if (proto.Reset)
            {
                UpdateRoomSnapshot(proto);
            }
        }

        /// <summary>
        /// Shared by live snapshots and replay seeks, and a null snapshot is ignored.
        /// </summary>
        private void UpdateRoomSnapshot(RoomSnapshotProto proto)
        {
            if (proto == null)
            {
                return;
            }
            OnRoomInfo(proto.RoomInfo);
        }

        private void RegOnMicTimer()
        {
            TimerCenter.Add200MsElapsedHandler(UpdateOnMicSpeachLevel);
        }

        private void UnRegOnMicTimer()
        {
            TimerCenter.Remove200MsElapsedHandler(UpdateOnMicSpeachLevel);
        }

        /// <summary>
        /// The handler fires on the timer's thread, so its work is marshalled to the UI thread
        /// before it touches bound state.
        /// </summary>
        private void UpdateOnMicSpeachLevel(object source, ElapsedEventArgs elapsedEventArgs)
        {
            UIHelper.RunInUIThread(() =>
            {
                if (MicQueueInfo == null)
                {
                    return;
                }
                // MicQueueInfo is checked again inside the callback because the level arrives
                // asynchronously from the engine.
                Action<uint> fn = (level) =>
                {
                    if (MicQueueInfo != null)
                    {
                        MicQueueInfo.SpeakingLevel = level;
                    }
                };
                // The capture level is read while this user is live on mic. Otherwise the output
                // level of the on-mic user is read, and the last argument is false in replay.
                if (MeOnMic && !IsReplay)
                {
                    TutorLiveEngineCenter.GetSpeechInputLevel(fn);
                }
                else
                {
                    TutorLiveEngineCenter.GetSpeechOutputLevel(MicQueueInfo.UserId, fn, !IsReplay);
                }
            });
        }

        /// <summary>
        /// Compares the last value set with the new one. A false-to-true change shows the on-mic
        /// toast, true-to-false shows the off-mic toast, and no change shows nothing. ShowMicToast
        /// is only ever set true here.
        /// </summary>
        private void UpdateMicToast(bool meOnMic)
        {
            if (!PrevMeOnMic && meOnMic)
            {
                MicToastContent = "老师已给麦";
                ShowMicToast = true;
            }
            else if (PrevMeOnMic && !meOnMic)
            {
                MicToastContent = "已下麦";
                ShowMicToast = true;
            }
        }

        public override void Reset()
        {
            // The timer is removed first so no tick reads state while it is being cleared. Setting
            // MeOnMic to false can still show the off-mic toast if this user was on mic.
            UnRegOnMicTimer();
            IsMicqueueOn = false;
            OnMicUserCamaraAvailable = true;
            MeOnMic = false;
            IsApplyingMic = false;
            MicQueueInfo.Reset();
            base.Reset();
        }


        public VideoDebugInfoSubViewModel VideoDebugInfo { get; }

        private bool _senderCamaraAvailable = true;
        public bool SenderCameraAvailable
        {
            get { return _senderCamaraAvailable; }
            set { Set(() => SenderCameraAvailable, ref _senderCamaraAvailable, value); }
        }

        private bool _onMicUserCamaraAvailable = true;
        public bool OnMicUserCamaraAvailable
        {
            get => _onMicUserCamaraAvailable;
            set => Set(() => OnMicUserCamaraAvailable, ref _onMicUserCamaraAvailable, value);
        }

        private bool _toggleMicButtonChecked = false;
        public bool ToggleMicButtonChecked
        {
            get => _toggleMicButtonChecked;
            set => Set(() => ToggleMicButtonChecked, ref _toggleMicButtonChecked, value);
        }

        /// <summary>
        /// Video is used only when a capture device exists and the queue is a video queue.
        /// </summary>
        public bool ShouldInteractWithVideo => SenderCameraAvailable && IsVideoMic;

        public bool IsReplay => _episodeService.IsReplay;

        private int _myCameraCount = 0;
        public int MyCameraCount
        {
            get { return _myCameraCount; }
            // SenderCameraAvailable is updated before the count, so it is true exactly when the
            // count is above 0.
            set
            {
                SenderCameraAvailable = (value > 0);
                Set(() => MyCameraCount, ref _myCameraCount, value);
            }
        }

        /// <summary>
        /// The sender is the recorded on-mic user. Video is received only for a video queue, while
        /// audio is always received. Replay swaps receive calls for play calls.
        /// </summary>
        public void StartReceive()
        {
            var videoSenderId = MicQueueInfo.UserId;
            if (IsReplay)
            {
                if (IsVideoMic)
                {
                    TutorLiveEngineCenter.VideoStartPlay(videoSenderId, StreamType.camera0);
                    CommonLogger.Info($"replay start receive video, senderId: {videoSenderId}");
                }
                TutorLiveEngineCenter.AudioStartPlay(videoSenderId);
            }
            else
            {
                if (IsVideoMic)
                {
                    TutorLiveEngineCenter.VideoStartReceive(videoSenderId, StreamType.camera0);
                    CommonLogger.Info($"start receive video, senderId: {videoSenderId}");
                }
                TutorLiveEngineCenter.AudioStartReceive(videoSenderId);
            }
        }

        public void StopReceive()
        {
            var videoSenderId = MicQueueInfo.UserId;
            if (IsReplay)
            {
                if (IsVideoMic)
                {
                    TutorLiveEngineCenter.VideoStopPlay(videoSenderId, StreamType.camera0);
                    CommonLogger.Info($"replay stop receive video, senderId: {videoSenderId}");
                }
                TutorLiveEngineCenter.AudioStopPlay(videoSenderId);
            }
            else
            {
                if (IsVideoMic)
                {
                    TutorLiveEngineCenter.VideoStopReceive(videoSenderId, StreamType.camera0);
                    CommonLogger.Info($"stop receive video, senderId: {videoSenderId}");
                }
                TutorLiveEngineCenter.AudioStopReceive(videoSenderId);
            }
        }

        /// <summary>
        /// Sets MeOnMic first, which shows the on-mic toast only if it was false. Capture and video
        /// send start only when ShouldInteractWithVideo holds; audio is always sent.
        /// </summary>
        public void StartSend()
        {
            MeOnMic = true;

            if (ShouldInteractWithVideo)
            {
                TutorLiveEngineCenter.VideoStartCapture();
                TutorLiveEngineCenter.VideoStartSend(StreamType.camera0);
            }
            TutorLiveEngineCenter.AudioStartSend();
        }

        public void StopSend()
        {
			// The video guard is evaluated at stop time, and the send stops before the capture.
			if (ShouldInteractWithVideo)
			{
				TutorLiveEngineCenter.VideoStopSend(StreamType.camera0);
                TutorLiveEngineCenter.VideoStopCapture();
			}
			TutorLiveEngineCenter.AudioStopSend();
        }

        public void OnEngineMessage(EngineMessage message)
        {
            switch (message.Type)
            {
                // Camera device changes are ignored in replay. Otherwise, capture devices are
                // recounted on the engine loop.
                case EngineMessageType.VideoInputDeviceChanged:
                    if (IsReplay)
                    {
                        return;
                    }
                    EngineLoop.RunInLoop(() => {
                        var oldCount = MyCameraCount;
                        MyCameraCount = TutorLiveEngineCenter.GetNumberOfCaptureDevices();
                        // If this user is on mic and the count goes from 0 to above 0, for example
                        // from 0 to 1, sending restarts so video joins the existing audio.
                        if (MeOnMic && oldCount == 0 && MyCameraCount > 0 && MicQueueInfo.UserId == _userInfoService.User.Id)
                        {
                            StartSend();
                        }
                    });
                    break;
            }
        }

        /// <summary>
        /// Hiding the mic area corresponds to a checked toggle button.
        /// </summary>
        public void ToggleMicArea(bool hide)
        {
            if (hide)
            {
                ToggleMicButtonChecked = true;
            }
            else
            {
                ToggleMicButtonChecked = false;
            }
        }

        public void OnReplayMessage(ReplayPlayerMessage message)
        {
            switch (message.MessageType)
            {
                // After a seek, the simulated room's snapshot is applied as the current room
                // state. The cast assumes a large-room replay.
                case ReplayPlayerMessageType.SeekFinished:
                    OnSeekFinished((LargeReplaySimulateRoom)message.SimulateRoom);
                    break;
                default:
                    break;
            }
        }

        void OnSeekFinished(LargeReplaySimulateRoom largeReplaySimulateRoom)
        {
            // A null simulated room yields a null snapshot, which UpdateRoomSnapshot ignores.
            UpdateRoomSnapshot(largeReplaySimulateRoom?.ResultRoomSnapShot());
        }
    }
}
