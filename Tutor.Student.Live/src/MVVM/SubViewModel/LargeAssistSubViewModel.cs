/*
 * Keeps the large-class room page's shared data model in step with live protocol messages and
 * replay seeks, and drives the grid spans that show or hide the assist panel. OnProtoMessage casts
 * each known command's payload and routes it to a handler. The enter results and snapshots replace
 * DataModel.RoomInfo as a whole, while the other handlers patch RoomInfo in place and return early
 * while it is still null. A finished replay seek sends its rebuilt snapshot through the same
 * UpdateRoomSnapshot path. HideAssist, bound through HideAssistCommand, records tracking events
 * and switches layout spans, using different properties in replay and live mode.
 */
using System;
using GalaSoft.MvvmLight.Command;
using Tutor.Student.Const;
using Tutor.Foundation.Util;
using Tutor.Student.Agent;
using Tutor.Logic.ViewModel;
using Tutor.Student.Model;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.LargeProto;
using Tutor.Logic.Frog;
using Tutor.Logic.Message;
using Tutor.Student.MVVM.Model;
using Tutor.Student.MVVM.Interface;
using Newtonsoft.Json;
using Tutor.Foundation.Proto.CommonProto;
using Tutor.Foundation.Service;

namespace Tutor.Student.MVVM.SubViewModel
{
    /// <summary>
    /// 大班主界面的辅助助手ViewModel
    /// </summary>
    public sealed class LargeAssistSubViewModel :
        TutorViewModelBase<LargeRoomPageModel>,
        IProtoMessageHandler, IReplayPlayerMessageHandler, IInspiringAware
    {
        /// <summary>
        /// Used for IsReplay in HideAssist and, in the constructor, for the episode detail that
        /// builds FrogEnv.
        /// </summary>
        private readonly IEpisodeService _episodeService;

        /// <summary>
        /// Tracking environment built once from the episode detail; HideAssist uses it for the
        /// click event.
        /// </summary>
        private StudentFrog.FrogBase FrogEnv { get; }

        public LargeAssistSubViewModel(IEpisodeService episodeService, IDataModelProvider<LargeRoomPageModel> provider) : base(provider)
        {
            _episodeService = episodeService;
            FrogEnv = LiveFrogHelper.CurrentFrogEnv(episodeService.EpisodeDetail);
        }

        //
        // local field, dependency properties
        //
        private int _keynoteAndMentorToolAreaSpan = 1;
        /// <summary>
        /// Live-mode grid span. HideAssist sets 3 when the assist panel is hidden and 1 when it is
        /// shown, so the initial 1 matches the shown state.
        /// </summary>
        public int KeynoteAndMentorToolAreaSpan
        {
            get => _keynoteAndMentorToolAreaSpan;
            set => Set(() => KeynoteAndMentorToolAreaSpan, ref _keynoteAndMentorToolAreaSpan, value);
        }

        private int _hideAssistButtonColumn = 2;
        /// <summary>
        /// Live-mode column for the hide button: 2 while the panel is shown, 4 once it is hidden.
        /// </summary>
        public int HideAssistButtonColumn
        {
            get => _hideAssistButtonColumn;
            set => Set(() => HideAssistButtonColumn, ref _hideAssistButtonColumn, value);
        }

        private int _pdfContentSpan = 1;
        /// <summary>
        /// Replay-mode span, the only layout value HideAssist changes in replay: 2 hidden, 1 shown.
        /// </summary>
        public int PdfContentSpan
        {
            get => _pdfContentSpan;
            set => Set(() => PdfContentSpan, ref _pdfContentSpan, value);
        }

        private RelayCommand<bool> _hideAssistCommand;
        /// <summary>
        /// Created on first access and reused on every later get.
        /// </summary>
        public RelayCommand<bool> HideAssistCommand
        {
            get
            {
                return _hideAssistCommand
                       ?? (_hideAssistCommand = new RelayCommand<bool>(HideAssist));
            }
        }

        private string _serverNotifyContent;
        /// <summary>
        /// Text from the last server notify. A destroy-room alert is turned into a countdown
        /// message; other notify types use the server's message as sent.
        /// </summary>
        public string ServerNotifyContent
        {
            get => _serverNotifyContent;
            set => Set(() => ServerNotifyContent, ref _serverNotifyContent, value);
        }


        /// <summary>
        /// True hides the panel and false shows it. The click event is recorded only when hiding,
        /// in both modes. Replay returns early, so the live spans keep their values. Example: a
        /// live call with true gives KeynoteAndMentorToolAreaSpan 3 and HideAssistButtonColumn 4.
        /// </summary>
        private void HideAssist(bool hideAssist)
        {
            if (hideAssist)
            {
                //关闭对话
                Tutor.Logic.Frog.FrogHelper.AddFrogItem(FrogEnv.Click("offTalking"));
            }

            if (_episodeService.IsReplay)
            {
                if (hideAssist)
                {
                    // Ends the "chatDuration" timer that the show branch starts, then reports its
                    // length in seconds.
                    var duration = StudentFrog.LessonOnlinePlayback.Duration("chatDuration");
                    duration.End();
                    Tutor.Logic.Frog.FrogHelper.AddFrogItem(duration.URL(), duration.InSecond());
                }
                else
                {
                    StudentFrog.LessonOnlinePlayback.Duration("chatDuration").Start();
                }

                PdfContentSpan = hideAssist ? 2 : 1;
                return;
            }

            KeynoteAndMentorToolAreaSpan = hideAssist ? 3 : 1;
            HideAssistButtonColumn = hideAssist ? 4 : 2;

        }

        /// <summary>
        /// A null snapshot is ignored. Otherwise RoomInfo is replaced, and the log shows page 0
        /// when no keynote info is present.
        /// </summary>
        private void UpdateRoomSnapshot(RoomSnapshotProto roomSnapshot)
        {
            if (roomSnapshot == null)
            {
                return;
            }

            OnRoomInfo(roomSnapshot.RoomInfo);
            Tutor.Foundation.Util.Logger.CommonLogger.Info($"page: {roomSnapshot.KeynoteInfo?.CurrentPageId ?? 0}; strokeCount: {roomSnapshot.StrokeInfo.Count}");
        }

        #region IProtoMessageHandler

        /// <summary>
        /// Commands not listed fall to default and are ignored. Each cast assumes the payload type
        /// matches the command; a mismatch throws InvalidCastException.
        /// </summary>
        public void OnProtoMessage(ProtoMessage message)
        {
            var proto = message.ProtoTuple.Proto;
            switch (message.CommandType)
            {
                case CommandType.LargeStudentEnterResult:
                    OnStudentEnterResult((StudentEnterResultProto)proto);
                    break;

                case CommandType.LargeMentorEnterResult:
                    OnMentorEnterResult((MentorEnterResultProto)proto);
                    break;

                case CommandType.LargeRoomSnapshot:
                    OnRoomSnapshot((RoomSnapshotProto)proto);
                    break;

                case CommandType.LargeRoomInfo:
                    OnRoomInfo((RoomInfoProto)proto);
                    break;

                case CommandType.LargeMemberShip:
                    OnMemberShip((MembershipProto)proto);
                    break;

                case CommandType.LargeStageInfo:
                    OnStageInfo((StageInfoProto)proto);
                    break;

                case CommandType.LargeStartClass:
                    OnStartClass((StartClassProto)proto);
                    break;

                case CommandType.LargeEndClass:
                    OnEndClass((EndClassProto)proto);
                    break;

                case CommandType.LargeActiveStage:
                    OnActiveStage((ActiveStageProto)proto);
                    break;

                case CommandType.LargeUpdateStage:
                    OnUpdateStage((UpdateStageProto)proto);
                    break;

                case CommandType.LargeServerNotify:
                    OnServerNotify((ServerNotifyProto)proto);
                    break;

                case CommandType.LargeRoomApplyMicState:
                    OnRoomApplyMicState((RoomApplyMicStateProto)proto);
                    break;

                case CommandType.LargePageState:
                    OnPageState((PageStateProto)proto);
                    break;

                case CommandType.FullAttendanceState:
                    OnFullAttendenceState((FullAttendanceStateProto)proto);
                    break;

                case CommandType.LargeRoomOnMicState:
                    OnRoomOnMicState((RoomOnMicStateProto)proto);
                    break;

                case CommandType.LargeAllBan:
                    OnAllBan((AllBanProto)proto);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// RoomInfo is set first so that OnMemberShip's null check passes. The student-specific
        /// base config wins; the general room config is used only when it is missing.
        /// </summary>
        private void OnStudentEnterResult(StudentEnterResultProto proto)
        {
            OnRoomInfo(proto.RoomInfo);
            OnMemberShip(proto.RoomInfo.Membership);
            OnRoomConfig(proto.StudentRoomConfig?.BaseConfig ?? proto.RoomConfig);
        }

        /// <summary>
        /// Same as the student path but with no config, so InspiringOn keeps its value.
        /// </summary>
        private void OnMentorEnterResult(MentorEnterResultProto proto)
        {
            OnRoomInfo(proto.RoomInfo);
            OnMemberShip(proto.RoomInfo.Membership);
        }

        //主界面直播数据处理
        private void OnRoomSnapshot(RoomSnapshotProto proto)
        {
            // A snapshot applies only when it is flagged Reset or no room info exists yet.
            // Example: a non-reset snapshot that arrives after an enter result is dropped.
            if (proto.Reset ||
                DataModel.RoomInfo == null
                )
                UpdateRoomSnapshot(proto);
        }

        private void OnRoomInfo(RoomInfoProto proto)
        {
            // Replaces everything, so sub-fields patched earlier are lost. A null proto makes the
            // later patch handlers do nothing.
            DataModel.RoomInfo = proto;

        }

        private void OnMemberShip(MembershipProto proto)
        {
            // Membership that arrives before any room info is dropped and not buffered.
            if (DataModel.RoomInfo == null) return;

            DataModel.RoomInfo.Membership = proto;
        }

        private void OnStageInfo(StageInfoProto proto)
        {
            if (DataModel.RoomInfo == null) return;

            DataModel.RoomInfo.StageInfo = proto;
        }

        private void OnStartClass(StartClassProto proto)
        {
            // Also guards a null payload, unlike most sibling handlers.
            if (proto == null || DataModel.RoomInfo == null) return;

            DataModel.RoomInfo.StartTime = proto.StartTime;
        }

        private void OnEndClass(EndClassProto proto)
        {
            if (proto == null || DataModel.RoomInfo == null) return;

            DataModel.RoomInfo.EndTime = proto.EndTime;
        }

        private void OnActiveStage(ActiveStageProto proto)
        {
            // Needs both RoomInfo and its StageInfo; otherwise the update is dropped.
            var stageInfo = DataModel.RoomInfo?.StageInfo;

            if (stageInfo == null) return;

            stageInfo.ActiveStageIndex = proto.StageIndex;
            stageInfo.CurrentTime = proto.ActiveTime;
        }

        private void OnUpdateStage(UpdateStageProto proto)
        {
            var stageInfo = DataModel.RoomInfo?.StageInfo;

            if (stageInfo == null) return;

            stageInfo.CurrentStageIndex = proto.CurrentStageIndex;
        }

        private void OnServerNotify(ServerNotifyProto proto)
        {
            if (proto == null)
            {
                Tutor.Foundation.Util.Logger.CommonLogger.Warn("command 'ServerNotify' error");
                return;
            }

            if (proto.Type == ServerNotifyProto.ServerNotifyType.DESTROYROOMALERT)
            {
                // The wait is in milliseconds and is converted to whole minutes by integer
                // division. Example: 150000 gives 2 and 59999 gives 0. When the field is not
                // specified, 2 minutes is shown.
                long destroyTime = proto.DestroyRoomWaitSpecified ? (proto.DestroyRoomWait / 60L / 1000L) : 2L;
                ServerNotifyContent = $"教室将在{(destroyTime)}分钟后自动关闭";
            }
            else
            {
                ServerNotifyContent = proto.Message;
            }
        }

        private void OnAllBan(AllBanProto proto)
        {
            if (DataModel.RoomInfo == null) return;

            DataModel.RoomInfo.AllBan = proto;
        }

        private void OnFullAttendenceState(FullAttendanceStateProto proto)
        {
            if (DataModel.RoomInfo == null) return;

            DataModel.RoomInfo.FullAttendanceState = proto;
        }

        private void OnPageState(PageStateProto proto)
        {
            if (DataModel.RoomInfo == null) return;

            DataModel.RoomInfo.PageState = proto;
        }

        private void OnRoomApplyMicState(RoomApplyMicStateProto proto)
        {
            if (DataModel.RoomInfo == null) return;

            DataModel.RoomInfo.RoomApplyMicState = proto;
        }

        private void OnRoomOnMicState(RoomOnMicStateProto proto)
        {
            if (DataModel.RoomInfo == null) return;

            DataModel.RoomInfo.RoomOnMicState = proto;
        }

        #endregion

        #region IInspiringAware

        /// <summary>
        /// Set only from a student enter result; it is false when the config or its quiz settings
        /// are missing.
        /// </summary>
        public bool InspiringOn { get; set; }

        private void OnRoomConfig(RoomConfigProto proto)
        {
            InspiringOn = proto?.QuizConfig?.UserInspiringOn ?? false;
        }

        #endregion

        #region IReplayPlayerMessageHandler

        /// <summary>
        /// Only SeekFinished is handled; other replay messages are ignored.
        /// </summary>
        public void OnReplayMessage(ReplayPlayerMessage message)
        {
            var messageType = message.MessageType;
            switch (messageType)
            {
                case ReplayPlayerMessageType.SeekFinished:
                    OnSeekFinished((LargeReplaySimulateRoom)message.SimulateRoom);
                    break;
            }
        }

        /// <summary>
        /// Bypasses the Reset check in OnRoomSnapshot, so every seek with a non-null room replaces
        /// RoomInfo with the rebuilt snapshot.
        /// </summary>
        public void OnSeekFinished(LargeReplaySimulateRoom simulateRoom)
        {
            if (simulateRoom == null) return;
            UpdateRoomSnapshot(simulateRoom.ResultRoomSnapShot());
        }

        #endregion
    }
}
