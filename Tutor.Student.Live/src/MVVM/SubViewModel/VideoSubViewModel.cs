/*
 * Tracks the teacher's camera, sending, room-presence and shared-video state from large-class and
 * small-class protocol messages, replay seek messages and engine messages, and decides from that
 * state which teacher video streams to receive. Every handled message updates the bindable
 * properties and then goes through UpdateTeacherVideoAndPlayingVideoState. That method picks the
 * legacy single-stream path or the dual-stream path based on AllowPlayTeacherCamera. Start and
 * stop calls go to TutorLiveEngineCenter as play calls during replay and as receive calls when
 * live. Private flags record which streams were requested, so a start or stop is only sent when
 * the state changes. The class also sets the teacher's audio spatial position from the on-mic
 * student count and, in live large classes, sends the local user info when the engine connects or
 * the capture devices change.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using ProtoBuf;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.CommonProto;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.MVVM.Model;
using Tutor.EngineWrapper;
using Tutor.Foundation.Proto.Interface;
using Tutor.Foundation.Proto.LargeProto;
using Tutor.Foundation.Service;
using Tutor.Foundation.Thread;
using Tutor.Foundation.Util;
using Tutor.Logic.ViewModel;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.Logic.RealTimeLog;
using TutorEngineAdapter.sylafen;
using Xceed.Wpf.Toolkit;
using ServiceIdentifier = Tutor.Student.Const.ServiceIdentifier;
using RoomInfoProto = Tutor.Foundation.Proto.SmallProto.RoomInfoProto;
using StudentEnterResultProto = Tutor.Foundation.Proto.SmallProto.StudentEnterResultProto;
using RoomMicStateProto = Tutor.Foundation.Proto.SmallProto.RoomMicStateProto;
using LargeProto = Tutor.Foundation.Proto.LargeProto;

using EngineManager = Tutor.Logic.Live.EngineManager;
namespace Tutor.Student.MVVM.SubViewModel {
    public sealed class VideoSubViewModel : TutorViewModelBase, IProtoMessageHandler, IReplayPlayerMessageHandler, IEngineMessageHandler {
      
      /// <summary>
      /// Hint texts returned by SwitchVideoButtonHint; the first is shown while the teacher video
      /// is closed, the second while it is open.
      /// </summary>
      private const string OpenTeacherVideo = "点击查看老师视频";
      private const string CloseTeacherVideo = "点击关闭老师视频";

      private readonly IEpisodeService _episodeService;
      private readonly IUserInfoService _userInfoService;
      private readonly IVideoLoadingService _videoLoadingService;

      /// <summary>
      /// Read from the episode service on each access; it selects Play versus Receive engine calls
      /// and the replay versus live engine tuple.
      /// </summary>
      private bool IsReplay {
        get { return _episodeService.IsReplay; }
      }

      /// <summary>
      /// Used only by the legacy path, to hold the single stream kind it last started.
      /// </summary>
      private ReceivingVideoType _receivingType;
      /// <summary>
      /// Camera availability last sent in user info; null until the first send and again after
      /// Reset, so the next device-change check sees a difference.
      /// </summary>
      private bool? _currentCameraAvailable;
      /// <summary>
      /// Set when a start is requested and cleared when a stop is requested; they track requests
      /// made from here, which keeps starts and stops from repeating.
      /// </summary>
      private bool _isReceivingCameraVideo;
      private bool _isReceivingPlayingVideo;
      /// <summary>
      /// The aux stream actually started for shared video, kept so a later stop targets that stream
      /// even if PlayingType has changed since.
      /// </summary>
      private StreamType _receivingPlayingStreamType = StreamType.kStreamDefault;

      /// <summary>
      /// Services come from SimpleIoc; the video loading service is the keyed instance registered
      /// for live pages.
      /// </summary>
      public VideoSubViewModel() {
        _episodeService = SimpleIoc.Default.GetInstance<IEpisodeService>();
        _userInfoService = SimpleIoc.Default.GetInstance<IUserInfoService>();
        _videoLoadingService = SimpleIoc.Default.GetInstance<IVideoLoadingService>(ServiceIdentifier.LivePagesVideoLoadingService);
      }

      private bool _teacherInRoom;
      public bool TeacherInRoom {
        get { return _teacherInRoom; }
        set { Set(() => TeacherInRoom, ref _teacherInRoom, value); }
      }

      /// <summary>
      /// Set to true when a video restart notice arrives so the view can react.
      /// </summary>
      private bool _resetPlayVideo;
      public bool ResetPlayVideo {
        get { return _resetPlayVideo; }
        set {
          Set(() => ResetPlayVideo, ref _resetPlayVideo, value);
        }
      }

      private bool _teacherVideoSending;
      public bool TeacherVideoSending {
        get { return _teacherVideoSending; }
        set {
          Set(() => TeacherVideoSending, ref _teacherVideoSending, value);
        }
      }

      private bool _teacherCameraAvailable;
      public bool TeacherCameraAvailable {
        get { return _teacherCameraAvailable; }
        set {
          Set(() => TeacherCameraAvailable, ref _teacherCameraAvailable, value);
        }
      }

      /// <summary>
      /// The user's own choice to hide the teacher camera; the hint text derives from it, so its
      /// change is raised here too.
      /// </summary>
      private bool _teacherVideoClosed;
      public bool TeacherVideoClosed {
        get { return _teacherVideoClosed; }
        set {
          Set(() => TeacherVideoClosed, ref _teacherVideoClosed, value);
          RaisePropertyChanged("SwitchVideoButtonHint");
        }
      }

      /// <summary>
      /// False by default, which selects the legacy single-stream path; changing it does not update
      /// the streams itself, the next message or switch does.
      /// </summary>
      private bool _allowPlayTeacherCamera = false;
      public bool AllowPlayTeacherCamera {
        get { return _allowPlayTeacherCamera; }
        set {
          Set(() => AllowPlayTeacherCamera, ref _allowPlayTeacherCamera, value);
          RaisePropertyChanged("IsPlayingVideoWithoutTeacherVideo");
        }
      }

      /// <summary>
      /// Also raises IsPlayingVideoWithoutTeacherVideo because that value derives from this one and
      /// AllowPlayTeacherCamera.
      /// </summary>
      private bool _isPlayingVideo;
      public bool IsPlayingVideo {
        get { return _isPlayingVideo; }
        set {
          Set(() => IsPlayingVideo, ref _isPlayingVideo, value);
          RaisePropertyChanged("IsPlayingVideoWithoutTeacherVideo");
        }
      }

      /// <summary>
      /// Mapped to an engine stream by GetStreamType; Unknown maps to the default camera stream.
      /// </summary>
      private PlayingType _playingType = PlayingType.Unknown;

      public PlayingType PlayingType {
        get { return _playingType; }
        set {
          Set(() => PlayingType, ref _playingType, value);
        }
      }

      private bool _inSeeking;
      public bool InSeeking {
        get { return _inSeeking; }
        set { Set(() => InSeeking, ref _inSeeking, value); }
      }

      public int TeacherId {
        get { return _episodeService.EpisodeDetail.Teacher.Id; }
      }

      private RelayCommand<bool> _switchVideoCommand;
      public RelayCommand<bool> SwitchVideoCommand {
        get {
          // The parameter is the toggle's checked state, true meaning the teacher video is closed;
          // the stream decision is reapplied right away so closing stops the camera stream without
          // waiting for a message.
          return _switchVideoCommand ?? (_switchVideoCommand = new RelayCommand<bool>(check => {
            TeacherVideoClosed = check;
            UpdateTeacherVideoAndPlayingVideoState();
          }));
        }
      }

      public string SwitchVideoButtonHint {
        get {
          return TeacherVideoClosed ? OpenTeacherVideo : CloseTeacherVideo;
        }
      }

      /// <summary>
      /// True while shared video plays on the legacy path, where the camera cannot be shown at the
      /// same time.
      /// </summary>
      public bool IsPlayingVideoWithoutTeacherVideo {
        get { return IsPlayingVideo && !AllowPlayTeacherCamera; }
      }

      /// <summary>
      /// Clears teacher state and stream bookkeeping but keeps TeacherVideoClosed and
      /// AllowPlayTeacherCamera, so the user's choice survives a room re-entry or a replay seek.
      /// </summary>
      public override void Reset() {
        TeacherCameraAvailable = false;
        TeacherVideoSending = false;
        IsPlayingVideo = false;
        TeacherInRoom = false;
        PlayingType = PlayingType.Unknown;
        _receivingType = ReceivingVideoType.None;
        _currentCameraAvailable = null;
        _isReceivingCameraVideo = false;
        _isReceivingPlayingVideo = false;
        base.Reset();
      }

      public override void Cleanup() {
        base.Cleanup();
      }

      #region IReplayPlayerMessageHandler
      /// <summary>
      /// Seek start stops streams while the receive flags still describe them; seek finish rebuilds
      /// state from the simulated room and then reapplies the stream decision so playback matches
      /// the seek target.
      /// </summary>
      public void OnReplayMessage(ReplayPlayerMessage message) {
        switch (message.MessageType) {
        case ReplayPlayerMessageType.SeekStarted:
          InSeeking = true;
          StopReceiveVideo();
          break;
        case ReplayPlayerMessageType.SeekFinished:
          InSeeking = false;
          OnSeekFinished(message.SimulateRoom);
          UpdateTeacherVideoAndPlayingVideoState();
          break;
        }
      }

      /// <summary>
      /// Reset runs first so state from before the seek does not leak in; an object of neither
      /// simulated-room type leaves everything reset.
      /// </summary>
      public void OnSeekFinished(object simulateRoom) {
        Reset();

        LargeReplaySimulateRoom largeReplaySimulateRoom = simulateRoom as LargeReplaySimulateRoom;
        if (largeReplaySimulateRoom != null) {
          UpdateRoomSnapshot(largeReplaySimulateRoom.ResultRoomSnapShot());
          return;          
        }

        SmallReplaySimulateRoom smallReplaySimulateRoom = simulateRoom as SmallReplaySimulateRoom;
        if (smallReplaySimulateRoom != null) {
          UpdateRoomSnapshot(smallReplaySimulateRoom.ResultRoomSnapShot());
          return;
        }
      }
      #endregion

      #region IProtoMessageHandler
      /// <summary>
      /// Each handled command ends in one stream update; restart notices start a stream directly,
      /// and unknown commands change nothing, so both skip the update.
      /// </summary>
      public void OnProtoMessage(ProtoMessage message) {
        IExtensible proto = message.ProtoTuple.Proto;
        bool updateVideoStatus = true;
        switch (message.CommandType) {
        // Casts assume the proto type matches the command type; a mismatch throws
        // InvalidCastException.
        case Foundation.Proto.CommandType.LargeStudentEnterResult:
          OnStudentEnterRoomResult((LargeProto.StudentEnterResultProto)proto);
          break;
        case Foundation.Proto.CommandType.LargeMentorEnterResult:
          OnMentorEnterRoomResult((MentorEnterResultProto)proto);
          break;
        case Foundation.Proto.CommandType.LargeStartSend:
          OnStartSend();
          break;
        case Foundation.Proto.CommandType.LargeStopSend:
          OnStopSend();
          break;
        case Foundation.Proto.CommandType.LargeOpenDevice:
          OnOpenDevice((LargeProto.OpenDeviceProto)proto);
          break;
        case Foundation.Proto.CommandType.LargeCloseDevice:
          OnCloseDevice((LargeProto.CloseDeviceProto)proto);
          break;
        case Foundation.Proto.CommandType.LargeRoomInfo:
          OnRoomInfo((LargeProto.RoomInfoProto)proto);
          break;
        case Foundation.Proto.CommandType.SmallStudentEnterResult:
          OnEnterRoomResult((StudentEnterResultProto)proto);
          break;
        case Foundation.Proto.CommandType.SmallRoomMicState:
          OnRoomMicState((RoomMicStateProto)proto);
          break;
        // Both class sizes share ITeacherInfo, so one handler serves them.
        case Foundation.Proto.CommandType.SmallTeacherInfo:
        case Foundation.Proto.CommandType.LargeTeacherInfo:
          OnTeacherInfo((ITeacherInfo)proto);
          break;
        case Foundation.Proto.CommandType.PlayVideoState:
          OnPlayVideoState((PlayingStateProto)proto);
          break;
        // Restart issues its own start call, so the general update is skipped to avoid a second
        // decision on the same message.
        case Foundation.Proto.CommandType.NotifyVideoRestart:
          OnNotifyVideoRestart((NotifyVideoRestartProto)proto);
          updateVideoStatus = false;
          break;
        case Foundation.Proto.CommandType.LargeMemberShip:
        case Foundation.Proto.CommandType.SmallMembership:
          OnMemberShip((IMembershipProto)proto);
          break;
        case Foundation.Proto.CommandType.LargeRoomSnapshot:
          OnRoomSnapshot((LargeProto.RoomSnapshotProto)proto);
          break;
        case Foundation.Proto.CommandType.SmallRoomSnapshot:
          OnRoomSnapshot((Foundation.Proto.SmallProto.RoomSnapshotProto)proto);
          break;
        default:
          updateVideoStatus = false;
          break;
        }
        if (updateVideoStatus) {
          UpdateTeacherVideoAndPlayingVideoState();
        }
      }
      #endregion

      /// <summary>
      /// Video maps to kStreamAux and Screen to kStreamAuxSecond; any other type falls back to
      /// kStreamDefault, the camera stream. Example: PlayingType.Screen returns kStreamAuxSecond.
      /// </summary>
      private StreamType GetStreamType() {
        switch (PlayingType) {
        case PlayingType.Video:
          return StreamType.kStreamAux;
        case PlayingType.Screen:
          return StreamType.kStreamAuxSecond;
        default:
          return StreamType.kStreamDefault;
        }
      }

      /// <summary>
      /// Stops only what the flags show as requested; the camera always uses the default stream,
      /// and shared video uses the stored stream type.
      /// </summary>
      private void StopReceiveVideo() {
        if (_isReceivingCameraVideo) {
          RealTimeLogger.LogEvent("/debug/videosubvm/StopReceiveVideo", new Dictionary<string, string> { {"StreamType","StreamType.kStreamDefault"} }, null, RealTimeLogLevel.Info, Tutor.Foundation.Util.Logger.CommonLogger);
          StopReceiveVideo(StreamType.kStreamDefault);
        }
        if (_isReceivingPlayingVideo) {
          RealTimeLogger.LogEvent("/debug/videosubvm/StopReceiveVideo", new Dictionary<string, string> { { "StreamType", _receivingPlayingStreamType.ToString() } }, null, RealTimeLogLevel.Info, Tutor.Foundation.Util.Logger.CommonLogger);
          StopReceiveVideo(_receivingPlayingStreamType);
        }
      }

      /// <summary>
      /// The flag is recorded before the engine call. The loading indicator is shown only for a
      /// first start of a non-camera stream and is hidden for camera starts and restarts. Both
      /// engine calls take the teacher id from the episode detail.
      /// </summary>
      private void StartReceiveVideo(StreamType type, bool isRestart = false) {
        RealTimeLogger.LogEvent("/debug/videosubvm/StartReceiveVideo", new Dictionary<string, string> { { "StreamType", type.ToString() }, { "Teacher ID", _episodeService.EpisodeDetail.Teacher.Id.ToString() }, {"IsRestart", isRestart.ToString()} }, null, RealTimeLogLevel.Info, Tutor.Foundation.Util.Logger.CommonLogger);
        if (type == StreamType.kStreamDefault) {
          _isReceivingCameraVideo = true;
        } else {
          _isReceivingPlayingVideo = true;
          _receivingPlayingStreamType = type;
        }
        if  (type != StreamType.kStreamDefault && !isRestart) {
          _videoLoadingService.ShowVideoLoading();
        } else {
          _videoLoadingService.HideVideoLoading();
        }
        if (IsReplay) {
          TutorLiveEngineCenter.VideoStartPlay(_episodeService.EpisodeDetail.Teacher.Id, type);
        } else {
          TutorLiveEngineCenter.VideoStartReceive(_episodeService.EpisodeDetail.Teacher.Id, type);
        }
      }

      /// <summary>
      /// Any non-default stream clears the shared-video flag; the loading indicator is always
      /// hidden on stop.
      /// </summary>
      private void StopReceiveVideo(StreamType type) {
        RealTimeLogger.LogEvent("/debug/videosubvm/StopReceiveVideo", new Dictionary<string, string> { { "StreamType", type.ToString() } }, null, RealTimeLogLevel.Info, Tutor.Foundation.Util.Logger.CommonLogger);
        if (type == StreamType.kStreamDefault) {
          _isReceivingCameraVideo = false;
        } else {
          _isReceivingPlayingVideo = false;
        }
        _videoLoadingService.HideVideoLoading();
        if (IsReplay) {
          TutorLiveEngineCenter.VideoStopPlay(_episodeService.EpisodeDetail.Teacher.Id, type);
        } else {
          TutorLiveEngineCenter.VideoStopReceive(_episodeService.EpisodeDetail.Teacher.Id, type);
        }
      }

      public void OnStopSend() {
        Logger.CommonLogger.Info("OnStopSend is called");
        TeacherVideoSending = false;
      }

      private void OnStartSend() {
        Logger.CommonLogger.Info("OnStartSend is called");
        TeacherVideoSending = true;
      }

      /// <summary>
      /// Small-class entry carries teacher info, room info and mic state in one message, applied in
      /// that order.
      /// </summary>
      private void OnEnterRoomResult(StudentEnterResultProto proto) {
        OnTeacherInfo(proto.TeacherInfo);
        OnRoomInfo(proto.RoomInfo);

        OnRoomMicState(proto.RoomInfo?.MicState);
      }

      /// <summary>
      /// The count is null when the proto or its on-mic list is missing, which
      /// RefreshTeacherAudioSpatialStatus treats like zero.
      /// </summary>
      private void OnRoomMicState(RoomMicStateProto proto) {
        var numberOfOnMicStudent = (proto?.OnMicUser?.Count);
        RefreshTeacherAudioSpatialStatus(numberOfOnMicStudent);
      }

      private void OnTeacherInfo(ITeacherInfo proto) {
        if (proto == null) return;

        // An optional field that is not specified counts as false instead of keeping the earlier
        // value.
        TeacherCameraAvailable = proto.CameraAvailableSpecified && proto.CameraAvailable;
        TeacherVideoSending = proto.VideoSendingSpecified && proto.VideoSending;
      }

      private void OnMemberShip(IMembershipProto proto) {
        if (proto == null) return;

        TeacherInRoom = proto.TeacherInRoom;
      }

      /// <summary>
      /// Any status other than Playing counts as not playing; the playing type is still copied.
      /// </summary>
      private void OnPlayVideoState(PlayingStateProto proto) {
        if (proto == null) {
          return;
        }

        IsPlayingVideo = proto.Status == PlayVideoStatus.Playing;
        PlayingType = proto.PlayingType;
      }

      #region OnNotifyVideoRestart
      /// <summary>
      /// Marks video as playing without checking TeacherInRoom or the receive flags, and starts the
      /// stream for the current PlayingType with isRestart set, so no loading indicator appears.
      /// </summary>
      public void OnNotifyVideoRestart(NotifyVideoRestartProto proto) {
        Logger.CommonLogger.Info("OnNotifyVideoRestart");
        ResetPlayVideo = true;

        IsPlayingVideo = true;
        StartReceiveVideo(GetStreamType(), true);
      }
      #endregion

      #region OnRoomSnapshot
      /// <summary>
      /// Only snapshots marked Reset are applied; others are ignored here.
      /// </summary>
      public void OnRoomSnapshot(LargeProto.RoomSnapshotProto proto) {
        if (proto.Reset) {
          UpdateRoomSnapshot(proto);
        }
      }

      public void OnRoomSnapshot(Foundation.Proto.SmallProto.RoomSnapshotProto proto) {
        if (proto.Reset) {
          UpdateRoomSnapshot(proto);
        }
      }

      /// <summary>
      /// A large snapshot carries the camera and sending flags inside room info, so room info alone
      /// is applied.
      /// </summary>
      private void UpdateRoomSnapshot(LargeProto.RoomSnapshotProto proto) {
        if (proto == null) return;
        OnRoomInfo(proto.RoomInfo);
      }

      /// <summary>
      /// A small snapshot adds teacher info and mic state, because small room info has no camera
      /// fields.
      /// </summary>
      private void UpdateRoomSnapshot(Foundation.Proto.SmallProto.RoomSnapshotProto proto) {
        if (proto == null) return;
        OnTeacherInfo(proto.TeacherInfo);
        OnRoomInfo(proto.RoomInfo);
        OnRoomMicState(proto.RoomInfo.MicState);
      }
      #endregion

      /// <summary>
      /// Reset first so state from an earlier entry does not remain, then teacher info before room
      /// info as in the other entry handlers.
      /// </summary>
      private void OnStudentEnterRoomResult(LargeProto.StudentEnterResultProto proto) {
        Reset();
        OnTeacherInfo(proto.TeacherInfo);
        OnRoomInfo(proto.RoomInfo);
      }

      private void OnMentorEnterRoomResult(MentorEnterResultProto proto) {
        Reset();
        OnTeacherInfo(proto.TeacherInfo);
        OnRoomInfo(proto.RoomInfo);
      }

      private void OnOpenDevice(LargeProto.OpenDeviceProto proto) {
        // Only device type 1 changes camera availability; any other device type is ignored.
        if (proto.MediaDeviceType == 1) {
          TeacherCameraAvailable = true;
        }
      }

      private void OnCloseDevice(LargeProto.CloseDeviceProto proto) {
        // Mirrors OnOpenDevice: only type 1 clears camera availability.
        if (proto.MediaDeviceType == 1) {
          TeacherCameraAvailable = false;
        }
      }

      private void OnRoomInfo(LargeProto.RoomInfoProto proto) {
        // Large room info sets the camera and sending flags directly, overwriting what teacher
        // info set just before.
        TeacherCameraAvailable = proto.TeacherCameraAvailable;
        TeacherVideoSending = proto.TeacherVideoSending;
        OnMemberShip(proto.Membership);
        OnPlayVideoState(proto.PlayingState);
      }

      /// <summary>
      /// Small room info has no camera or sending fields; those come only from teacher info.
      /// </summary>
      private void OnRoomInfo(RoomInfoProto proto) {
        OnMemberShip(proto.Membership);
        OnPlayVideoState(proto.PlayingState);
      }

      private void RefreshTeacherAudioSpatialStatus(int? numberOfOnMicStudent) {
        // Example: two on-mic students give TSP_ALL; one, zero or a null count gives TSP_MIDDLE.
        var pos = numberOfOnMicStudent != null && numberOfOnMicStudent > 1
                       ? AudioSpatialPosition.TSP_ALL
                       : AudioSpatialPosition.TSP_MIDDLE;

        // The call is queued on the engine loop; the null-conditional skips it when no engine
        // tuple exists yet.
        if (IsReplay) {
          EngineLoop.RunInLoop(() => EngineManager.ReplayEngineTuple?.SetReplayVoiceAdjustParameters(_episodeService.EpisodeDetail.Teacher.Id, pos));
        }
        else {
          EngineLoop.RunInLoop(() => EngineManager.LiveEngineTuple?.SetRxVoiceAdjustParameters(_episodeService.EpisodeDetail.Teacher.Id, pos));
        }
      }

      #region For realtime video

      /// <summary>
      /// AllowPlayTeacherCamera chooses the path; false keeps at most one stream at a time.
      /// </summary>
      private void UpdateTeacherVideoAndPlayingVideoState() {
        if (!AllowPlayTeacherCamera) {
          LegacyUpdateVideoState();
          return;
        }
        UpdateVideoState();
      }

      private void UpdateVideoState() {
        Logger.CommonLogger.Info("New update video state");

        // Camera needs availability, active sending and the user not having closed it; shared
        // video needs playback and the teacher in the room.
        bool needReceiveTeacherVideo = TeacherCameraAvailable && TeacherVideoSending && !TeacherVideoClosed;
        bool needReceivePlayingVideo = IsPlayingVideo && TeacherInRoom;

        // The two streams are handled independently and only on transitions. Example: camera
        // available, sending, not closed and not yet receiving starts the default stream; if
        // sending later stops, the same call stops it.
        if (needReceiveTeacherVideo && !_isReceivingCameraVideo) {
          StartReceiveVideo(StreamType.kStreamDefault, false);
        } else if (!needReceiveTeacherVideo && _isReceivingCameraVideo) {
          StopReceiveVideo(StreamType.kStreamDefault);
        }

        // Stopping uses the stored stream type so a Video-to-Screen change in between still stops
        // the stream that was started.
        if (needReceivePlayingVideo && !_isReceivingPlayingVideo) {
          StartReceiveVideo(GetStreamType(), false);
        } else if (!needReceivePlayingVideo && _isReceivingPlayingVideo) {
          StopReceiveVideo(_receivingPlayingStreamType);
        }
      }

      #endregion

      #region For legacy video
      /// <summary>
      /// Picks a single target, with shared video taking priority over the camera. Example: both
      /// needed gives Video; camera only gives Camera; neither gives None.
      /// </summary>
      private void LegacyUpdateVideoState() {
        Logger.CommonLogger.Info("Legacy update video state");
        bool needWindows = TeacherCameraAvailable && TeacherVideoSending && !TeacherVideoClosed;
        bool needVideo = IsPlayingVideo && TeacherInRoom;
        ReceivingVideoType target = needWindows ? ReceivingVideoType.Camera : ReceivingVideoType.None;
        target = needVideo ? ReceivingVideoType.Video : target;
        // With no target, every flagged stream is stopped and the kind is cleared.
        if (target == ReceivingVideoType.None) {
          StopReceiveVideo();
          _receivingType = target;
          return;
        }
        // On a change of kind, everything running is stopped before the new stream starts; if the
        // kind is unchanged nothing is sent, even when PlayingType moved between Video and Screen.
        if (target != _receivingType) {
          if (_receivingType != ReceivingVideoType.None) {
            StopReceiveVideo();
          }
          switch (target) {
          case ReceivingVideoType.Camera:
            StartReceiveVideo(StreamType.kStreamDefault, false);
            break;
          case ReceivingVideoType.Video:
            StartReceiveVideo(GetStreamType(), false);
            break;
          }
          _receivingType = target;
        }
      }
      #endregion

      #region IEngineMessageHandler
      public void OnEngineMessage(EngineMessage message) {
        // Handled only in live large classes; replay and small classes ignore engine messages.
        if (!_episodeService.IsLarge || _episodeService.IsReplay) return;

        switch (message.Type) {
          case EngineMessageType.VideoInputDeviceChanged:
            OnVideoInputDeviceChanged();
            break;
          case EngineMessageType.EngineConnected:
            OnEngineConnected();
            break;
        }
      }

      private void OnEngineConnected() {
        Logger.CommonLogger.Info($"Engine connected, send user info now");
        // SendUserInfo runs on the UI thread rather than on the thread that delivered the engine
        // message.
        UIHelper.RunInUIThread(SendUserInfo);
      }

      /// <summary>
      /// Sends user info only when capture availability differs from the value last sent, so
      /// repeated device events cause no repeat sends.
      /// </summary>
      private void OnVideoInputDeviceChanged() {
        var tuple = EngineManager.LiveEngineTuple;
        if (tuple == null) return;

        var cameraAvailable = tuple.HasCaptureDevices();
        if (cameraAvailable == _currentCameraAvailable) return;

        SendUserInfo();
      }

      private void SendUserInfo() {
        var tuple = EngineManager.LiveEngineTuple;
        // Without a live engine tuple nothing is sent and the last sent value stays as it was.
        if (tuple == null) return;
        
        var cameraAvailable = tuple.HasCaptureDevices();

        Logger.CommonLogger.Info($"SendDeviceInfo: camera {cameraAvailable}");

        // The proto carries the camera flag with the nickname and avatar from the user info
        // service.
        LiveEngineHelper.SendProto<UpdateUserInfoProto>(p => {
          p.CameraAvailable = cameraAvailable;
          p.Nickname = _userInfoService.User.Nickname;
          p.AvatarId = _userInfoService.User.Avatar;

          Logger.CommonLogger.Info($"SendUserInfo: nickname {p.Nickname}, avatatId {p.AvatarId}");
        });
        // Recorded after sending, so OnVideoInputDeviceChanged compares later results against what
        // was sent.
        _currentCameraAvailable = cameraAvailable;
      }
      #endregion
    }

}
