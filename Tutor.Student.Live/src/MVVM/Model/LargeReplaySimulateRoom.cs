/*
 * Rebuilds the state of a large-class room during replay by folding a stream of proto messages
 * into one RoomSnapshotProto. OnProtoMessage drops every message until a LargeRoomSnapshot
 * arrives. After that it routes each command type to a handler that overwrites or edits part of
 * that snapshot, and command types it does not list are ignored. Stroke data is kept in the
 * snapshot's StrokeInfo list, one entry per page id, fed by page states, extra stroke infos and
 * single strokes. Send-message protos are not stored in the snapshot but collected in
 * SimulateMessages, and ResultRoomSnapShot hands out the snapshot as built so far.
 */
using System.Collections.Generic;
using Tutor.Foundation.Proto.Extension;
using Tutor.Foundation.Proto.LargeProto;
using Tutor.Logic.Message;
using Tutor.Foundation.Proto.CommonProto;
using ProtoExtension = Tutor.Foundation.Proto.Extension.ProtoExtension;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.Interface;

namespace Tutor.Student.MVVM.Model
{
    public class LargeReplaySimulateRoom : SimulateRoom
    {
        /// <summary>
        /// Holds every send-message proto in arrival order, but only those that arrive after the
        /// first snapshot, because OnProtoMessage drops earlier messages.
        /// </summary>
        public List<ISendMessageProto> SimulateMessages { get; } = new List<ISendMessageProto>();
        
        public LargeReplaySimulateRoom() {
        }

        /// <summary>
        /// Null until the first LargeRoomSnapshot message. All other handlers edit this object in
        /// place, so the guard in OnProtoMessage is what keeps them from running against null.
        /// </summary>
        private RoomSnapshotProto _roomSnapshot;

        /// <summary>
        /// Returns the field itself, so later messages keep changing the object a caller holds; the
        /// result is null if no snapshot message has arrived yet.
        /// </summary>
        public RoomSnapshotProto ResultRoomSnapShot()
        {
            return _roomSnapshot;
        }
        
        public override void OnProtoMessage(ProtoMessage message)
        {
            // While _roomSnapshot is null, a snapshot message is the only one let through, since
            // every other handler dereferences it. Once set, the field is never cleared, though a
            // later snapshot message replaces it whole.
            if(message.CommandType != CommandType.LargeRoomSnapshot && _roomSnapshot == null) return;
            var proto = message.ProtoTuple.Proto;
            switch (message.CommandType)
            {
                case CommandType.LargeRoomSnapshot:
                    OnRoomSnapshot((RoomSnapshotProto)proto);
                    break;
                case CommandType.LargeRoomInfo:
                    OnRoomInfo((RoomInfoProto)proto);
                    break;
                case CommandType.LargeMemberShip:
                    OnMemberShip((MembershipProto)proto);
                    break;
                case CommandType.LargeStartClass:
                    OnStartClass((StartClassProto)proto);
                    break;
                case CommandType.LargeKeynoteInfo:
                    OnKeynoteInfo((KeynoteInfoProto) proto);
                    break;
                case CommandType.LargePageTo:
                    OnPageTo((PageToProto)proto);
                    break;
                case CommandType.LargePageState:
                    OnPageState((PageStateProto)proto);
                    break;
                case CommandType.LargeInsertPageAfter:
                    OnInsertPageAfter((InsertPageAfterProto) proto);
                    break;
                case CommandType.LargeStroke:
                    OnStroke((StrokeProto)proto);
                    break;
                case CommandType.LargeOpenDevice:
                    OnOpenDevice((OpenDeviceProto)proto);
                    break;
                case CommandType.LargeCloseDevice:
                    OnCloseDevice((CloseDeviceProto)proto);
                    break;
                case CommandType.LargeStartSend:
                    OnStartSend((StartSendProto)proto);
                    break;
                case CommandType.LargeStopSend:
                    OnStopSend((StopSendProto)proto);
                    break;
                case CommandType.LargeUpdateSection:
                    OnUpdateSection((UpdateSectionProto)proto);
                    break;
                case CommandType.LargeInsertSection:
                    OnInsertSection((InsertSectionProto)proto);
                    break;
                case CommandType.LargeStageInfo:
                    OnStageInfo((StageInfoProto)proto);
                    break;
                case CommandType.LargeUpdateStage:
                    OnUpdateStage((UpdateStageProto)proto);
                    break;
                case CommandType.LargeActiveStage:
                    OnActiveStage((ActiveStageProto)proto);
                    break;
                case CommandType.LargeStartBallot:
                    OnStartBallot((StartBallotProto)proto);
                    break;
                case CommandType.LargeBallotStatistics:
                    OnBallotStatistics((BallotStatisticsProto) proto);
                    break;
                case CommandType.LargeEndBallot:
                    OnEndBallot((EndBallotProto)proto);
                    break;
                case CommandType.LargeRoomOnMicState:
                    OnRoomOnMicState((RoomOnMicStateProto)proto);
                    break;
                case CommandType.LargeRoomApplyMicState:
                    OnRoomApplyMicState((RoomApplyMicStateProto)proto);
                    break;
                case CommandType.LargeLiveQuizState:
                    OnLiveQuizState((LiveQuizStateProto)proto);
                    break;
                case CommandType.LargeSingleQuestionQuizStateProto:
                    OnSingleQuestionQuizState((SingleQuestionQuizStateProto)proto);
                    break;
                case CommandType.FullAttendanceState:
                    OnFullAttendanceState((FullAttendanceStateProto) proto);
                    break;
                case CommandType.LargeTeamScoreState:
                    OnTeamScoreState((TeamScoreStateProto)proto);
                    break;
                case CommandType.WidgetState:
                    OnWidgetState((WidgetStateProto) proto);
                    break;
                // The cast is to the interface, so any proto implementing ISendMessageProto is
                // accepted here.
                case CommandType.LargeSendMessage:
                    OnSendMessage((ISendMessageProto) proto);
                    break;
                #region UnSupport
                case CommandType.PlayVideoState:
                    OnPlayVideoState((PlayingStateProto) proto);
                    break;
                case CommandType.SpeakingState:
                    OnSpeakingState((SpeakingStateProto)proto);
                    break;
                case CommandType.AppBoxState:
                    OnAppBoxState((AppBoxStateProto)proto);
                    break;
                case CommandType.LassoState:
                    OnLassoState((LassoStateProto)proto);
                    break;
                #endregion
                    default:
                        break;
            }
        }

        /// <summary>
        /// Replaces the widget with the same Key: the first match is removed and the new proto is
        /// appended, so a replaced widget moves to the end of the list. The break right after
        /// Remove ends the loop before the changed collection is enumerated again. Without a match,
        /// the proto is simply added.
        /// </summary>
        private void OnWidgetState(WidgetStateProto proto)
        {
            foreach (var widgetState in _roomSnapshot.RoomInfo.PageState.WidgetState)
            {
                if (widgetState.Key != proto.Key) continue;
                _roomSnapshot.RoomInfo.PageState.WidgetState.Remove(widgetState);
                break;
            }
            _roomSnapshot.RoomInfo.PageState.WidgetState.Add(proto);
        }

        private void OnLassoState(LassoStateProto proto)
        {
            _roomSnapshot.RoomInfo.PageState.LassoState = proto;
        }

        /// <summary>
        /// Takes the whole snapshot as the new base, then merges the page state's extra stroke
        /// infos into StrokeInfo by page id.
        /// </summary>
        private void OnRoomSnapshot(RoomSnapshotProto proto) {
            _roomSnapshot = proto;
            StorageExtraStrokeInfo(proto.RoomInfo.PageState);
        }

        /// <summary>
        /// Replaces RoomInfo whole, so fields set on it by earlier messages give way to whatever
        /// the new RoomInfo carries. Its page state's extra stroke infos are then merged.
        /// </summary>
        private void OnRoomInfo(RoomInfoProto proto) {
            _roomSnapshot.RoomInfo = proto;
            StorageExtraStrokeInfo(proto.PageState);
        }
        
        private void OnMemberShip(MembershipProto proto) {
            _roomSnapshot.RoomInfo.Membership = proto;
        }

        private void OnStartClass(StartClassProto proto) {
            _roomSnapshot.RoomInfo.StartTime = proto.StartTime;
        }

        #region KeynoteInfo

        private void OnKeynoteInfo(KeynoteInfoProto proto) {
            _roomSnapshot.KeynoteInfo = proto;
        }
        
        /// <summary>
        /// Only moves the current page id; it does not check that a page with that id exists.
        /// </summary>
        private void OnPageTo(PageToProto proto) {
            _roomSnapshot.KeynoteInfo.CurrentPageId = proto.PageId;
        }
        
        /// <summary>
        /// Order matters: the page's own StrokeInfo is upserted first and the extra stroke infos
        /// after, so when both carry the same page id the extra entry wins. Example: a StrokeInfo
        /// for page 5 plus an ExtraStrokeInfo for page 5 leaves the extra one in page 5's slot.
        /// </summary>
        private void OnPageState(PageStateProto proto) {
            _roomSnapshot.RoomInfo.PageState = proto;
            StorageStrokeInfo(proto.StrokeInfo);
            StorageExtraStrokeInfo(proto);
        }

        /// <summary>
        /// Upserts by PageId: an existing entry for the page is replaced at its position, otherwise
        /// the entry is appended.
        /// </summary>
        private void StorageStrokeInfo(StrokeInfoProto proto)
        {
            var index = _roomSnapshot.StrokeInfo.FindIndex(strokeInfo => strokeInfo.PageId == proto.PageId);
            if (index >= 0)
            {
                _roomSnapshot.StrokeInfo[index] = proto;
                return;
            }
            _roomSnapshot.StrokeInfo.Add(proto);
        }

        /// <summary>
        /// Applies the same upsert as StorageStrokeInfo to each extra entry. A null page state or a
        /// null list is skipped, which lets snapshots and room infos without page state pass
        /// through.
        /// </summary>
        private void StorageExtraStrokeInfo(PageStateProto proto)
        {
            if (proto?.ExtraStrokeInfo == null) return;
            foreach (var stroke in proto.ExtraStrokeInfo)
            {
                var index = _roomSnapshot.StrokeInfo.FindIndex(strokeInfo => strokeInfo.PageId == stroke.PageId);
                if (index < 0)
                {
                    _roomSnapshot.StrokeInfo.Add(stroke);
                }
                else
                {
                    _roomSnapshot.StrokeInfo[index] = stroke;
                }
            }
        }
        /// <summary>
        /// Messages without a page are ignored, and placement of the new page is left to
        /// KeynoteInfo.InsertPage.
        /// </summary>
        private void OnInsertPageAfter(InsertPageAfterProto proto) {
            if (proto.Page == null) return;
            _roomSnapshot.KeynoteInfo.InsertPage(proto);
        }

        #endregion

        #region Stroke
        
        /// <summary>
        /// Appends the stroke to the StrokeInfo entry for its CurrentPageId, first creating an
        /// empty entry for that page when none exists. Example: a stroke on page 7 with no page-7
        /// entry adds one entry holding just that stroke, and the next page-7 stroke joins it.
        /// </summary>
        private void OnStroke(StrokeProto proto) {
            if (proto == null) return;
            StrokeInfoProto strokeInfo = null;
            foreach (var item in _roomSnapshot.StrokeInfo) {
                if (item.PageId == proto.CurrentPageId) {
                    strokeInfo = item;
                    break;
                }
            }

            if (strokeInfo == null) {
                strokeInfo = new StrokeInfoProto {PageId = proto.CurrentPageId};
                _roomSnapshot.StrokeInfo.Add(strokeInfo);
            }
            strokeInfo.Stroke.Add(proto);
        }

        #endregion
        #region BallotInfo

        /// <summary>
        /// A new ballot starts from statistics built from the start proto, replacing any earlier
        /// ones.
        /// </summary>
        private void OnStartBallot(StartBallotProto proto)
        {
            _roomSnapshot.RoomInfo.BallotStatistics = ProtoExtension.CreateBallotStatisticsProto(proto);
        }
        
        /// <summary>
        /// Null is the no-ballot marker that OnBallotStatistics checks.
        /// </summary>
        private void OnEndBallot(EndBallotProto proto)
        {
            _roomSnapshot.RoomInfo.BallotStatistics = null;
        }

        /// <summary>
        /// Statistics arriving while no ballot is open are dropped; otherwise they are merged into
        /// the existing object through UpdateBallotStatisticsProto.
        /// </summary>
        private void OnBallotStatistics(BallotStatisticsProto proto)
        {
            var ballotStatistics = _roomSnapshot.RoomInfo.BallotStatistics;
            if (ballotStatistics == null) return;
            
            ballotStatistics.UpdateBallotStatisticsProto(proto);
        }
        #endregion

        #region RoomSnapshot
        
        /// <summary>
        /// The proto's content is not read: any open-device message marks the teacher camera
        /// available, and any close-device message clears it.
        /// </summary>
        private void OnOpenDevice(OpenDeviceProto proto) {
            _roomSnapshot.RoomInfo.TeacherCameraAvailable = true;
        }

        private void OnCloseDevice(CloseDeviceProto proto) {
            _roomSnapshot.RoomInfo.TeacherCameraAvailable = false;
        }

        /// <summary>
        /// Video sending is a flag set only by start-send and cleared only by stop-send messages.
        /// </summary>
        private void OnStartSend(StartSendProto proto) {
            _roomSnapshot.RoomInfo.TeacherVideoSending = true;
        }

        private void OnStopSend(StopSendProto proto) {
            _roomSnapshot.RoomInfo.TeacherVideoSending = false;
        }

        /// <summary>
        /// Matches sections by Id and replaces each matched section's page list with the incoming
        /// one. Incoming sections with no existing Id are ignored, and existing sections not named
        /// keep their pages.
        /// </summary>
        private void OnUpdateSection(UpdateSectionProto proto) {
            foreach (var item in _roomSnapshot.KeynoteInfo.Section) {
                foreach (var protoSection in proto.Section) {
                    if (item.Id != protoSection.Id) continue;
                    item.Page.Clear();
                    item.Page.AddRange(protoSection.Page);
                }
            }
        }

        /// <summary>
        /// Placement of the new section is left to KeynoteInfo.InsertSection.
        /// </summary>
        private void OnInsertSection(InsertSectionProto proto)
        {
            _roomSnapshot.KeynoteInfo.InsertSection(proto);
        }
        
        private void OnStageInfo(StageInfoProto proto) {
            _roomSnapshot.RoomInfo.StageInfo = proto;
        }

        /// <summary>
        /// Stage index updates are ignored until a StageInfo message has set stage info.
        /// </summary>
        private void OnUpdateStage(UpdateStageProto proto) {
            if (_roomSnapshot.RoomInfo.StageInfo != null) {
                _roomSnapshot.RoomInfo.StageInfo.CurrentStageIndex = proto.CurrentStageIndex;
            }
        }

        /// <summary>
        /// Clears Active on the stage at the stored ActiveStageIndex, sets it on the stage at the
        /// new index, then stores the new index. Both indexes are used directly as positions in
        /// Stage, so they must be in range. When the index is unchanged, the same stage is set
        /// false then true and stays active.
        /// </summary>
        private void OnActiveStage(ActiveStageProto proto) {
            if (_roomSnapshot.RoomInfo.StageInfo != null) {
                var activeStage = _roomSnapshot.RoomInfo.StageInfo.Stage[_roomSnapshot.RoomInfo.StageInfo.ActiveStageIndex];
                var newActiveStage = _roomSnapshot.RoomInfo.StageInfo.Stage[proto.StageIndex];
                activeStage.Active = false;
                newActiveStage.Active = true;
                _roomSnapshot.RoomInfo.StageInfo.ActiveStageIndex = proto.StageIndex;
            }
        }

        /// <summary>
        /// Each of these state messages replaces its field whole, with no merge into the earlier
        /// value.
        /// </summary>
        private void OnRoomOnMicState(RoomOnMicStateProto proto)
        {
            _roomSnapshot.RoomInfo.RoomOnMicState = proto;
        }

        private void OnRoomApplyMicState(RoomApplyMicStateProto proto)
        {
            _roomSnapshot.RoomInfo.RoomApplyMicState = proto;
        }

        /// <summary>
        /// Quiz states live on the page state, so a later PageState message replaces them along
        /// with the rest of the page.
        /// </summary>
        private void OnLiveQuizState(LiveQuizStateProto proto)
        {
            _roomSnapshot.RoomInfo.PageState.LiveQuizState = proto;
        }

        private void OnSingleQuestionQuizState(SingleQuestionQuizStateProto proto)
        {
            _roomSnapshot.RoomInfo.PageState.SingleQuestionQuizState = proto;
        }

        private void OnFullAttendanceState(FullAttendanceStateProto proto)
        {
            _roomSnapshot.RoomInfo.FullAttendanceState = proto;
        }

        private void OnTeamScoreState(TeamScoreStateProto proto)
        {
            _roomSnapshot.RoomInfo.TeamScoreState = proto;
        }

        /// <summary>
        /// Not folded into the snapshot; callers read these from SimulateMessages.
        /// </summary>
        private void OnSendMessage(ISendMessageProto proto)
        {
            SimulateMessages.Add(proto);
        }

        #endregion
        
        #region UnSupport
        /// <summary>
        /// Playing state sits on RoomInfo, while speaking, app-box and lasso state sit on the page
        /// state and are replaced along with it.
        /// </summary>
        private void OnPlayVideoState(PlayingStateProto proto) {
            _roomSnapshot.RoomInfo.PlayingState = proto;
        }
        private void OnSpeakingState(SpeakingStateProto proto)
        {
            _roomSnapshot.RoomInfo.PageState.SpeakingState = proto;
        }

        private void OnAppBoxState(AppBoxStateProto proto)
        {
            _roomSnapshot.RoomInfo.PageState.AppBoxState = proto;
        }
        #endregion
    }
}
