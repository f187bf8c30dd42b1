/*
 * Tracks the classroom status shown to a student, assistant or mentor, live or in replay: title
 * and times, head count, whether class has started and the teacher is present, ban flags and the
 * teacher's speaking level. The constructor seeds values from the episode and user services. After
 * that, server messages enter through OnProtoMessage, which picks a handler by command type; most
 * handlers end in OnRoomInfo and OnMemberShip. Replay seeks feed their result snapshot into the
 * same membership path. Two shared timers add elapsed class time each second (live only) and poll
 * the teacher's output level every 200 ms; Cleanup removes both.
 */
using System;
using System.Linq;
using System.Windows.Media.Animation;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.Interface;
using Tutor.Foundation.Proto.SmallProto;
using Tutor.Foundation.Service;
using Tutor.Foundation.Util;
using Tutor.Logic.Message;
using Tutor.Logic.Live;
using Tutor.Logic.ViewModel;
using Tutor.Student.Model;
using Brush = System.Drawing.Brush;
using System.Windows.Media;
using System.Timers;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.MVVM.Model;
using GalaSoft.MvvmLight.Command;
using Tutor.Foundation.Proto.LargeProto;

using ActiveStageProto = Tutor.Foundation.Proto.SmallProto.ActiveStageProto;
namespace Tutor.Student.MVVM.SubViewModel
{
    public class StatusSubViewModel : TutorViewModelBase<IRoomPageModel>, IProtoMessageHandler, IClassStatusAware, IReplayPlayerMessageHandler, IEngineMessageHandler
    {
        #region 私有字段

        /// <summary>
        /// Chooses between playing and receiving teacher audio. When true, it also stops the
        /// elapsed-time timer and stops UserCount and TeamStudentCount from being updated.
        /// </summary>
        private readonly bool _isReplay = false;
        private readonly int _teacherId;
        private readonly int _userId;
        /// <summary>
        /// True for Assistant or Mentor room keys; SetAllBan uses it so IsAllBan stays false for
        /// these roles.
        /// </summary>
        private readonly bool _isAssistOrMentor;
        private readonly bool _isMentor;

        /// <summary>
        /// Set by Reset and cleared at the end of each enter-result handler. While it is set, the
        /// TeacherInRoom setter raises a change notification even when the value is unchanged.
        /// </summary>
        private bool _inReset;
        private string _episodeTitle;
        private int _userCount;
        private int? _teamStudentCount;
        private DateTime _episodeStartTime;
        private DateTime _episodeEndTime;
        /// <summary>
        /// Milliseconds since class start, advanced by 1000 on each one-second tick.
        /// </summary>
        private long _classElapsedTime;
        private bool _teacherInRoom;
        private string _teacherName;
        private bool _classStarted = false;

        /// <summary>
        /// Refreshed from the engine on every 200 ms tick once the input timer is registered.
        /// </summary>
        private uint _teacherInputLevel;

        private bool _inExercise;
        private bool _isBaned;
        private bool _isAllBan;
        private bool _isMentorAllBan;
        private bool _forumDisabled;
        private bool _nightMode;

        #endregion

        #region 公开属性

        /// <summary>
        /// Requires IEpisodeService and IUserInfoService to be registered in SimpleIoc, and the
        /// episode detail to carry a Teacher. A missing room key makes the user a plain student.
        /// </summary>
        public StatusSubViewModel(IDataModelProvider<IRoomPageModel> provider)
            : base(provider)
        {
            var episodeService = SimpleIoc.Default.GetInstance<IEpisodeService>();
            var episodeDetailVo = episodeService.EpisodeDetail;

            _isReplay = episodeService.IsReplay;

            var userInfoService = SimpleIoc.Default.GetInstance<IUserInfoService>();
            _userId = userInfoService.User.Id;

            _teacherId = episodeDetailVo.Teacher.Id;
            TeacherName = episodeDetailVo.Teacher.Nickname;
            EpisodeStartTime = episodeDetailVo.StartTime;
            EpisodeEndTime = episodeDetailVo.EndTime;
            EpisodeTitle = episodeDetailVo.Name;

            var roomKey = episodeDetailVo.RoomKey;
            var userType = roomKey?.UserType ?? UserType.Student;
            _isAssistOrMentor = userType == UserType.Assistant || userType == UserType.Mentor;
            _isMentor = userType == UserType.Mentor;

            // A replay counts as started from the outset, so its pre-class mask depends only on
            // teacher presence and exercise state.
            if (_isReplay)
            {
                ClassStarted = true;
            }
        }

        /// <summary>
        /// 当前教室名称
        /// </summary>
        public string EpisodeTitle
        {
            get { return _episodeTitle; }
            set { Set(() => EpisodeTitle, ref _episodeTitle, value); }
        }

        /// <summary>
        /// 当前人数
        /// </summary>
        public int UserCount
        {
            get { return _userCount; }
            set { Set(() => UserCount, ref _userCount, value); }
        }

        /// <summary>
        /// 小班课当前小组人数, 不为空则认为当前是小班课
        /// </summary>
        public int? TeamStudentCount
        {
            get { return _teamStudentCount; }
            set { Set(() => TeamStudentCount, ref _teamStudentCount, value); }
        }

        /// <summary>
        /// 老师上课时间
        /// </summary>
        public DateTime EpisodeStartTime
        {
            get
            {
                return _episodeStartTime;
            }
            set { Set(() => EpisodeStartTime, ref _episodeStartTime, value); }
        }

        /// <summary>
        /// 老师下课时间
        /// </summary>
        public DateTime EpisodeEndTime
        {
            get { return _episodeEndTime; }
            set { Set(() => EpisodeEndTime, ref _episodeEndTime, value); }
        }

        /// <summary>
        /// 已上课时长
        /// </summary>
        public long ClassElapsedTime
        {
            get { return _classElapsedTime; }
            set { Set(() => ClassElapsedTime, ref _classElapsedTime, value); }
        }

        /// <summary>
        /// 老师是否在教室
        /// </summary>
        public bool TeacherInRoom
        {
            get { return _teacherInRoom; }
            set
            {
                // Audio is toggled only on a real change and before the new value is stored, so
                // repeated assignments of the same value never restart or stop the stream.
                if (value != _teacherInRoom)
                {
                    if (value)
                    {
                        StartAudio();
                    }
                    else
                    {
                        StopAudio();
                    }
                }
                Set(() => TeacherInRoom, ref _teacherInRoom, value);
                // ShowPreClassMask is computed and has no setter, so every input that feeds it
                // must raise its change here.
                RaisePropertyChanged(() => ShowPreClassMask);

                // Reset clears _teacherInRoom without notifying, so the view can still show the
                // old true. If the next value is false, Set sees no change and stays silent; this
                // extra raise brings the binding back in line.
                if (_inReset)
                {
                    RaisePropertyChanged(() => TeacherInRoom);
                }
            }
        }

        /// <summary>
        /// 老师姓名
        /// </summary>
        public string TeacherName
        {
            get { return _teacherName; }
            set { Set(() => TeacherName, ref _teacherName, value); }
        }

        /// <summary>
        /// 是否已上课
        /// </summary>
        public bool ClassStarted
        {
            get { return _classStarted; }
            set
            {
                Set(() => ClassStarted, ref _classStarted, value);
                RaisePropertyChanged(()=>ShowPreClassMask);
            }
        }

        public uint TeacherInputLevel
        {
            get { return _teacherInputLevel; }
            set { Set(() => TeacherInputLevel, ref _teacherInputLevel, value); }
        }

        /// <summary>
        /// 是否处于练习状态
        /// </summary>
        public bool InExercise
        {
            get { return _inExercise; }
            set
            {
                Set(() => InExercise, ref _inExercise, value);
                RaisePropertyChanged(() => ShowPreClassMask);
            }
        }

        /// <summary>
        /// 是否显示上课前遮罩
        /// </summary>
        public bool ShowPreClassMask
        {
            // The mask hides during exercises and otherwise shows until class has started and the
            // teacher is present. For example, started, teacher absent and not in exercise gives
            // true. In exercise gives false whatever the other two are.
            get { return !InExercise && (!ClassStarted || !TeacherInRoom); }
        }

        /// <summary>
        /// 是否被禁言 不要直接修改该属性, 由ban和unban指令修改
        /// </summary>
        public bool IsBaned
        {
            get { return _isBaned; }
            set { Set(() => IsBaned, ref _isBaned, value); }
        }

        /// <summary>
        /// 是否被全体禁言 Assistant和Mentor下会永远取到false, 需要使用IsMentorAllBan
        /// </summary>
        public bool IsAllBan
        {
            get { return _isAllBan; }
            set { Set(() => IsAllBan, ref _isAllBan, value); }
        }

        ///<summary>
        /// 是否被全体禁言 专用于Mentor角色
        ///</summary>
        public bool IsMentorAllBan
        {
            get { return _isMentorAllBan; }
            set { Set(() => IsMentorAllBan, ref _isMentorAllBan, value); }
        }

        /// <summary>
        /// 老师是否禁用讨论区功能
        /// </summary>
        public bool ForumDisabled
        {
            get { return _forumDisabled; }
            set { Set(() => ForumDisabled, ref _forumDisabled, value); }
        }

        public bool NightMode
        {
            get { return _nightMode; }
            set { Set(() => NightMode, ref _nightMode, value); }
        }
        #endregion

        #region 实现授课状态接口

        /// <summary>
        /// Only initialization and seek completion are handled; other replay message types are
        /// ignored.
        /// </summary>
        public void OnReplayMessage(ReplayPlayerMessage message)
        {
            switch (message.MessageType)
            {
                case ReplayPlayerMessageType.InitializeFinished:
                    OnReplayPlayerInit();
                    break;
                case ReplayPlayerMessageType.SeekFinished:
                    OnSeekFinished(message.SimulateRoom);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void  OnReplayPlayerInit()
        {
            RegTeacherInputTimer();
        }
        /// <summary>
        /// 拖动完成
        /// </summary>
        /// <param name="simulateRoom"></param>
        public void OnSeekFinished(object simulateRoom)
        {
            // Only large and small simulated rooms carry snapshots; any other object is ignored. A
            // null snapshot is dropped by UpdateRoomSnapshot.
            switch (simulateRoom)
            {
                case LargeReplaySimulateRoom room:
                    this.UpdateRoomSnapshot(room.ResultRoomSnapShot());
                    break;
                case SmallReplaySimulateRoom room:
                    this.UpdateRoomSnapshot(room.ResultRoomSnapShot());
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// For example, with allban true an assistant gets IsAllBan false and IsMentorAllBan true,
        /// while a student gets both true.
        /// </summary>
        public void SetAllBan(bool allban)
        {
            IsAllBan = !_isAssistOrMentor && allban;
            IsMentorAllBan = allban;
        }

        #endregion

        #region 有声音方法
        /// <summary>
        /// 开启老师的声音
        /// </summary>
        private void StartAudio()
        {
            // Replay plays the teacher's recorded audio; live receives the teacher's stream. Both
            // are keyed by the teacher id.
            if (_isReplay == true)
            {
                 TutorLiveEngineCenter.AudioStartPlay(_teacherId);
            }
            else
            {
                TutorLiveEngineCenter.AudioStartReceive(_teacherId);
            }
        }

        /// <summary>
        /// Mirrors StartAudio so a stop always matches the mode that was started.
        /// </summary>
        private void StopAudio()
        {
            if (_isReplay)
            {
                 TutorLiveEngineCenter.AudioStopPlay(_teacherId);
            }
            else
            {
                 TutorLiveEngineCenter.AudioStopReceive(_teacherId);
            }
        }

        #endregion

        #region OnXXXProto

        private void OnAllBan(AllBanProto proto)
        {
            SetAllBan(proto.AllBan);
        }

        private void OnBan(IBanProto proto)
        {
            // A null proto yields a null UserId, which never equals _userId, so it is ignored. The
            // flag is set on the UI thread because bound properties are changed.
            if (proto?.UserId == _userId)
            {
                UIHelper.RunInUIThread(() => IsBaned = true);
            }
        }

        private void OnUnBan(IUnbanProto proto)
        {
            if (proto?.UserId == _userId)
            {
                UIHelper.RunInUIThread(() => IsBaned = false);
            }
        }

        /// <summary>
        /// Applies room info, membership and team info in that order. _inReset is cleared last, so
        /// the membership applied here still forces a TeacherInRoom notification.
        /// </summary>
        private void OnStudentEnterResult(Tutor.Foundation.Proto.LargeProto.StudentEnterResultProto proto)
        {
            OnRoomInfo(proto.RoomInfo);
            OnMemberShip(proto.RoomInfo.Membership);
            OnTeamInfo(proto.TeamInfo);

            _inReset = false;
        }

        /// <summary>
        /// The small-class enter result carries no team info, so TeamStudentCount is left
        /// untouched.
        /// </summary>
        private void OnStudentEnterResult(Tutor.Foundation.Proto.SmallProto.StudentEnterResultProto proto)
        {
            OnRoomInfo(proto.RoomInfo);
            OnMemberShip(proto.RoomInfo.Membership);
            _inReset = false;
        }

        private void OnMentorEnterResult(MentorEnterResultProto proto)
        {
            OnRoomInfo(proto.RoomInfo);
            OnMemberShip(proto.RoomInfo.Membership);
            _inReset = false;
        }

        /// <summary>
        /// StartTime is Unix milliseconds, and 0 means class has not begun. For example, a start
        /// 90,000 ms before now gives ClassElapsedTime 90000, marks the class started and begins
        /// one-second ticking. Membership and the all-ban flag are applied in both cases.
        /// </summary>
        private void OnRoomInfo(Tutor.Foundation.Proto.LargeProto.RoomInfoProto proto)
        {
            if (proto.StartTime == 0)
            {
                ClassElapsedTime = 0;
            }
            else
            {
                ClassElapsedTime = (long)(TimeManager.Now - TimeManager.UnixMillisecondToLocalDateTime(proto.StartTime)).TotalMilliseconds;
                ClassStarted = true;
                RegClassElapsedTimer();
            }
            OnMemberShip(proto.Membership);
            OnAllBan(proto.AllBan);
        }

        /// <summary>
        /// Unlike the large variant, a StartTime of 0 returns early, so membership and ban state
        /// are not touched here.
        /// </summary>
        private void OnRoomInfo(Tutor.Foundation.Proto.SmallProto.RoomInfoProto proto)
        {
            if (proto.StartTime == 0)
            {
                ClassElapsedTime = 0;
                return;
            }

            ClassElapsedTime = (long)(TimeManager.Now - TimeManager.UnixMillisecondToLocalDateTime(proto.StartTime)).TotalMilliseconds;
            ClassStarted = true;
            RegClassElapsedTimer();
        }

        private void OnMemberShip(IMembershipProto proto)
        {
            TeacherInRoom = proto.TeacherInRoom;
            // In replay the head count is never updated from messages and keeps its default.
            if (!_isReplay)
            {
                UserCount = proto.UserCount;
            }
        }

        /// <summary>
        /// Only snapshots flagged Reset are applied; incremental snapshots are ignored here.
        /// </summary>
        public void OnRoomSnapshot(Tutor.Foundation.Proto.LargeProto.RoomSnapshotProto proto)
        {
            if (proto.Reset)
            {
                UpdateRoomSnapshot(proto);
            }
        }

        public void OnRoomSnapshot(Tutor.Foundation.Proto.SmallProto.RoomSnapshotProto proto)
        {
            if (proto.Reset)
            {
                UpdateRoomSnapshot(proto);
            }
        }

        /// <summary>
        /// Uses only the snapshot's membership, which updates teacher presence and, when live, the
        /// head count.
        /// </summary>
        private void UpdateRoomSnapshot(Tutor.Foundation.Proto.LargeProto.RoomSnapshotProto proto)
        {
            if (proto == null)
            {
                return;
            }

            OnMemberShip(proto.RoomInfo.Membership);
        }

        private void UpdateRoomSnapshot(Tutor.Foundation.Proto.SmallProto.RoomSnapshotProto proto)
        {
            if (proto == null)
            {
                return;
            }

            OnMemberShip(proto.RoomInfo.Membership);
        }

        /// <summary>
        /// Per its doc, a non-null TeamStudentCount marks a small class. Mentors and replays never
        /// set it, so it stays null for them.
        /// </summary>
        private void OnTeamInfo(TeamInfoProto proto)
        {
            if (proto == null)
            {
                return;
            }

            if (!_isMentor && !_isReplay)
            {
                TeamStudentCount = proto.StudentCountOnline;
            }
        }


        /// <summary>
        /// Shared by the large start-class command and small LESSON stages.
        /// </summary>
        private void OnStartClass()
        { 
            ClassStarted = true;
            RegClassElapsedTimer();
        }

        /// <summary>
        /// Stops elapsed ticking only; ClassStarted stays true, so the mask does not return after
        /// class ends.
        /// </summary>
        private void OnEndClass()
        { 
            UnRegClassElapsedTimer();
        }

        private void OnActiveStage(ActiveStageProto proto)
        {
            // A missing RoomInfo or StageInfo yields null and the message is dropped. Otherwise
            // StageIndex must lie inside the stage list, or ElementAt throws.
            var stage = DataModel.RoomInfo?.StageInfo?.Stage.ElementAt(proto.StageIndex);
            if (stage == null)
            {
                return;
            }

            // Only LESSON and POSTCLASS stages change state; other stage types leave it as it is.
            switch (stage.Type)
            {
                case StageType.LESSON:
                    OnStartClass();
                    break;
                case StageType.POSTCLASS:
                    OnEndClass();
                    break;
            }
        }

        #endregion



        #region 计时器
        /// <summary>
        /// In replay nothing is registered, so ClassElapsedTime keeps the value last set by
        /// OnRoomInfo.
        /// </summary>
        private void RegClassElapsedTimer()
        {
            //计时器
            if (_isReplay)
            {
                return;
            }

            TimerCenter.AddOneSecondElapsedHandler(UpdateClassElapsedTime);
        }

        /// <summary>
        /// Skipped in replay to match RegClassElapsedTimer, which never added the handler there.
        /// </summary>
        public void UnRegClassElapsedTimer()
        {
            if (_isReplay)
            {
                return;
            }

            TimerCenter.RemoveOneSecondElapsedHandler(UpdateClassElapsedTime);
        }

        /// <summary>
        /// Runs on the timer's thread and moves the increment to the UI thread, so bound updates
        /// happen where the view expects them.
        /// </summary>
        private void UpdateClassElapsedTime(object sender, ElapsedEventArgs e)
        {
            UIHelper.RunInUIThread(() => ClassElapsedTime += 1000);
        }
        #endregion

        #region 输出音量获取
        /// <summary>
        /// In replay this is registered from OnReplayPlayerInit; live, it is registered on engine
        /// connection.
        /// </summary>
        private void RegTeacherInputTimer()
        {
            TimerCenter.Add200MsElapsedHandler(UpdateTeacherInputLevel);
        }

        private void UnRegTeacherInputTimer()
        {
            TimerCenter.Remove200MsElapsedHandler(UpdateTeacherInputLevel);
        }

        /// <summary>
        /// The timer overload hands work to the UI-thread overload below, which sets a bound
        /// property.
        /// </summary>
        private void UpdateTeacherInputLevel(object source, ElapsedEventArgs elapsedEventArgs)
        {
            UIHelper.RunInUIThread(UpdateTeacherInputLevel);
        }

        private void UpdateTeacherInputLevel()
        {
            Action<uint> setLevelAction = l => TeacherInputLevel = l;
            // The engine reports the level through the callback. The last argument is true live
            // and false in replay.
            TutorLiveEngineCenter.GetSpeechOutputLevel(_teacherId, setLevelAction, !_isReplay);
        }

        #endregion

        #region 回调方法
        /// <summary>
        /// Only EngineConnected is handled; other engine messages are ignored.
        /// </summary>
        public void OnEngineMessage(EngineMessage message)
        {
            switch (message.Type)
            {
                case EngineMessageType.EngineConnected:
                    OnEngineConnected();
                    break;
            }
        }

        private void OnEngineConnected()
        {
            //回放不在这里初始化,会导致回放源停止时overload
            if (!_isReplay)
            {
                UIHelper.RunInUIThread(RegTeacherInputTimer);
            }
        }

        #endregion

        /// <summary>
        /// Both handlers are removed before base cleanup, so shared timers stop calling into a
        /// discarded instance.
        /// </summary>
        public override void Cleanup()
        {
            UnRegClassElapsedTimer();
            UnRegTeacherInputTimer();

            base.Cleanup();
        }

        /// <summary>
        /// Each command type fixes the concrete proto type for the cast, and a mismatched proto
        /// throws InvalidCastException. Large and small membership, ban and unban commands share
        /// handlers through interfaces. Unlisted commands are ignored.
        /// </summary>
        public void OnProtoMessage(ProtoMessage message)
        {
            var proto = message.ProtoTuple.Proto;
            switch (message.CommandType)
            {
                case CommandType.LargeStudentEnterResult:
                    OnStudentEnterResult((Tutor.Foundation.Proto.LargeProto.StudentEnterResultProto)proto);
                    break;
                case CommandType.SmallStudentEnterResult:
                    OnStudentEnterResult((Tutor.Foundation.Proto.SmallProto.StudentEnterResultProto)proto);
                    break;
                case CommandType.LargeMentorEnterResult:
                    OnMentorEnterResult((MentorEnterResultProto)proto);
                    break;
                case CommandType.LargeRoomInfo:
                    OnRoomInfo((Tutor.Foundation.Proto.LargeProto.RoomInfoProto)proto);
                    break;
                case CommandType.SmallRoomInfo:
                    OnRoomInfo((Tutor.Foundation.Proto.SmallProto.RoomInfoProto)proto);
                    break;
                case CommandType.LargeMemberShip:
                case CommandType.SmallMembership:
                    OnMemberShip((IMembershipProto)proto);
                    break;
                case CommandType.LargeTeamInfo:
                    OnTeamInfo((TeamInfoProto)proto);
                    break;
                case CommandType.LargeAllBan:
                    OnAllBan((AllBanProto)proto);
                    break;
                case CommandType.LargeBan:
                case CommandType.SmallBan:
                    OnBan((IBanProto) proto);
                    break;
                case CommandType.LargeUnBan:
                case CommandType.SmallUnban:
                    OnUnBan((IUnbanProto) proto);
                    break;
                case CommandType.LargeRoomSnapshot:
                    OnRoomSnapshot((Tutor.Foundation.Proto.LargeProto.RoomSnapshotProto)proto);
                    break;
                case CommandType.SmallRoomSnapshot:
                     OnRoomSnapshot((Tutor.Foundation.Proto.SmallProto.RoomSnapshotProto)proto);
                    break;
                case CommandType.LargeStartClass:
                    OnStartClass();
                    break;
                case CommandType.LargeEndClass:
                    OnEndClass();
                    break;
                case CommandType.SmallActiveStage:
                    OnActiveStage((ActiveStageProto) proto);
                    break;
            }
        }

        /// <summary>
        /// IsBaned is cleared with notification, while the teacher field is cleared directly. That
        /// skips StopAudio and the change event, so the next TeacherInRoom of true restarts audio,
        /// and _inReset makes that next assignment always notify. base.Reset runs last.
        /// </summary>
        public override void Reset()
        {
            _inReset = true;

            IsBaned = false;

            _teacherInRoom = false;

            base.Reset();
        }
    }
}
