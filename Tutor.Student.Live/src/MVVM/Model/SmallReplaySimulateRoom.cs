/*
 * Rebuilds the state of a small room during replay by applying recorded proto messages onto a
 * single room snapshot. OnProtoMessage ignores everything until a SmallRoomSnapshot arrives, then
 * routes each known command type to a handler that overwrites or merges one part of that snapshot
 * in place. Sent chat messages are collected in a separate list instead of the snapshot. Callers
 * feed messages in and then read ResultRoomSnapShot and SimulateMessages.
 */
using System.Collections.Generic;
using Tutor.Foundation.Proto.Interface;
using Tutor.Foundation.Proto.SmallProto;
using Tutor.Logic.Model;
using Tutor.Logic.Message;
using Tutor.Logic.Live;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.CommonProto;

namespace Tutor.Student.MVVM.Model
{
    public class SmallReplaySimulateRoom: SimulateRoom
    {
        /// <summary>
        /// The snapshot every handler mutates; it stays null until the first SmallRoomSnapshot
        /// message, and any later snapshot message replaces it wholesale.
        /// </summary>
        RoomSnapshotProto _roomSnapshot = null;
        /// <summary>
        /// Filled only after a snapshot has been received, because earlier messages are dropped by
        /// the guard in OnProtoMessage; nothing here ever clears it.
        /// </summary>
        public List<ISendMessageProto> SimulateMessages { get; } = new List<ISendMessageProto>();


        /// <summary>
        /// Returns the held snapshot object itself, so messages applied later keep changing what
        /// the caller received.
        /// </summary>
        public RoomSnapshotProto ResultRoomSnapShot() => _roomSnapshot;

        public override void OnProtoMessage(ProtoMessage message)
        {
            // Before any snapshot exists every other command is dropped, since the handlers
            // dereference _roomSnapshot; a snapshot message always passes this guard.
            if(message.CommandType != CommandType.SmallRoomSnapshot &&
                _roomSnapshot == null)
            {
                return;
            }
            var proto = message.ProtoTuple.Proto;
            // Command types without a case are ignored; each cast assumes the proto matches its
            // command type.
            switch (message.CommandType)
            {
                case CommandType.SmallRoomSnapshot:
                    OnRoomSnapshot((RoomSnapshotProto)proto);
                    break;
                case CommandType.SmallRoomInfo:
                    OnRoomInfo((RoomInfoProto)proto);
                    break; 
                case CommandType.SmallTeacherInfo:
                    OnTeacherInfo((TeacherInfoProto)proto);
                    break;
                case CommandType.SmallMembership:
                    OnMembership((MembershipProto)proto);
                    break;
                case CommandType.SmallPageState:
                    OnPageState((PageStateProto)proto);
                    break;
                case CommandType.SmallInsertPageAfter:
                    OnInsertPageAfter((InsertPageAfterProto)proto);
                    break;
                case CommandType.SmallStroke:
                    OnStroke((StrokeProto)proto);
                    break;
                case CommandType.SmallRoomMicState:
                    OnRoomMicState((RoomMicStateProto)proto);
                    break;
                case CommandType.SpeakingState:
                    OnSpeakingStage((SpeakingStateProto)proto);
                    break;
                case CommandType.SmallRewardState:
                    OnRewardState((RewardStateProto)proto);
                    break;
                case CommandType.SmallSingleQuestionQuizState:
                    OnSingleQuestionQuizState((SingleQuestionQuizStateProto)proto);
                    break;
                case CommandType.SmallSendMessage:
                    OnSendMessage((ISendMessageProto)proto);
                    break;
                case CommandType.PlayVideoState:
                    OnPlayVideoState((PlayingStateProto)proto);
                    break;
                case CommandType.AppBoxState:
                    OnAppBoxState((AppBoxStateProto)proto);
                    break;
                case CommandType.LassoState:
                    OnLassoState((LassoStateProto)proto);
                    break;
                case CommandType.SmallRolePlayState:
                    OnRolePlayState((RolePlayStateProto)proto);
                    break;
                case CommandType.WidgetState:
                    OnWidgetState((WidgetStateProto)proto);
                    break;
            }
        }

        /// <summary>
        /// Replaces the widget with the same Key: only the first match is removed, and the break
        /// ends enumeration right after the Remove. The new proto is then appended, so a replaced
        /// widget moves to the end of the list.
        /// </summary>
        void OnWidgetState(WidgetStateProto proto)
        {
            foreach( var wp in _roomSnapshot.RoomInfo.PageState.WidgetState)
            {
                if (wp.Key == proto.Key)
                {
                    _roomSnapshot.RoomInfo.PageState.WidgetState.Remove(wp);
                    break;
                }
            }
            _roomSnapshot.RoomInfo.PageState.WidgetState.Add(proto);
        }

        void OnRolePlayState(RolePlayStateProto proto)
        {
            _roomSnapshot.RoomInfo.PageState.RolePlayState = proto;
        }

        void OnLassoState(LassoStateProto proto)
        {
            _roomSnapshot.RoomInfo.PageState.LassoState = proto;
        }

        void OnRoomSnapshot(RoomSnapshotProto proto)
        {
            _roomSnapshot = proto;
        }

        void OnRoomInfo(RoomInfoProto proto)
        {
            // Replaces the whole RoomInfo, so page, membership and other state set earlier by the
            // narrower handlers is superseded by what this proto carries.
            _roomSnapshot.RoomInfo = proto;
        }

        void OnMembership(MembershipProto proto)
        {
            _roomSnapshot.RoomInfo.Membership = proto;
        }

        void OnPageState(PageStateProto proto)
        {
            _roomSnapshot.RoomInfo.PageState = proto;
        }

        void OnTeacherInfo(TeacherInfoProto proto)
        {
            _roomSnapshot.TeacherInfo = proto;
        }

        void OnInsertPageAfter(InsertPageAfterProto proto)
        {
            _roomSnapshot.RoomInfo.KeynoteInfo.InsertPage(proto);
        }

        /// <summary>
        /// Routes a stroke by page: strokes for the current page go into StrokeInfo, others into
        /// the ExtraStrokeInfo entry with the matching PageId, creating that entry on first use.
        /// Example: with current page 5, a stroke for page 7 and no entry for page 7 adds a new
        /// StrokeInfoProto with PageId 7 holding it; a second stroke for page 7 is appended to that
        /// same entry.
        /// </summary>
        void OnStroke(StrokeProto proto)
        {
            // A null stroke is ignored.
            if (proto == null)
            {
                return;
            }
            if (proto.CurrentPageId == _roomSnapshot.RoomInfo.PageState.PageId)
            {
                _roomSnapshot.RoomInfo.PageState.StrokeInfo.Stroke.Add(proto);
            }else
            {
                var extraStrokeList = _roomSnapshot.RoomInfo.PageState.ExtraStrokeInfo;
                bool findPage = false;
                foreach (var extraStroke in extraStrokeList)
                {
                    if(extraStroke.PageId == proto.CurrentPageId)
                    {
                        extraStroke.Stroke.Add(proto);
                        findPage = true;
                        break;
                    }
                }
                if (!findPage)
                {
                    StrokeInfoProto strokeInfo = new StrokeInfoProto { PageId = proto.CurrentPageId };
                    strokeInfo.Stroke.Add(proto);
                    extraStrokeList.Add(strokeInfo);
                }
            }
        }


        void OnRoomMicState(RoomMicStateProto proto)
        {
            _roomSnapshot.RoomInfo.MicState = proto;
        }

        void OnUpdateStage(UpdateStageProto proto)
        {
            _roomSnapshot.RoomInfo.StageInfo.CurrentStageIndex = proto.CurrentStageIndex;
        }

        void OnActiveStage(ActiveStageProto proto)
        {
            StageProto oldStage = _roomSnapshot.RoomInfo.StageInfo.Stage[_roomSnapshot.RoomInfo.StageInfo.ActiveStageIndex];
            StageProto newStage = _roomSnapshot.RoomInfo.StageInfo.Stage[proto.StageIndex];
            oldStage.Active = false;
            newStage.Active = true;
            _roomSnapshot.RoomInfo.StageInfo.ActiveStageIndex = proto.StageIndex;
        }

        void OnSpeakingStage(SpeakingStateProto proto)
        {
            _roomSnapshot.RoomInfo.PageState.SpeakingState = proto;
        }

        void OnRewardState(RewardStateProto proto)
        {
            _roomSnapshot.RoomInfo.RewardState = proto;
        }

        void OnSingleQuestionQuizState(SingleQuestionQuizStateProto proto)
        {
            _roomSnapshot.RoomInfo.PageState.SingleQuestionQuizState = proto;
        }

        /// <summary>
        /// Messages are appended rather than applied to the snapshot, keeping arrival order for the
        /// caller.
        /// </summary>
        void OnSendMessage(ISendMessageProto proto)
        {
            SimulateMessages.Add(proto);
        }


        void OnPlayVideoState(PlayingStateProto proto)
        {
            _roomSnapshot.RoomInfo.PlayingState = proto;
        }

        void OnAppBoxState(AppBoxStateProto proto)
        {
            _roomSnapshot.RoomInfo.PageState.AppBoxState = proto;
        }
    }
}
