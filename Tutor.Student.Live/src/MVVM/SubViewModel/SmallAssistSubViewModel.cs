/*
 * Keeps the room page model's RoomInfo in step with small-room protocol messages and replay seeks,
 * and turns server notifications into display text. OnProtoMessage casts each payload by its
 * command type and routes it to one handler, ignoring command types it does not list. Room info,
 * an accepted snapshot, an enter result or a finished seek replace DataModel.RoomInfo; the
 * membership, stage and time handlers then write into that object and do nothing while it is still
 * null. Activating a lesson or post-class stage also stamps the class start or end time.
 */
using System.Linq;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.SmallProto;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;
using Tutor.Student.Model;
using static Tutor.Foundation.Proto.SmallProto.StageProto;
using static Tutor.Foundation.Proto.SmallProto.ServerNotifyProto;
using Tutor.Student.MVVM.Model;

namespace Tutor.Student.MVVM.SubViewModel
{
    public sealed class SmallAssistSubViewModel
        : TutorViewModelBase<SmallRoomPageModel>, IProtoMessageHandler, IReplayPlayerMessageHandler
    {
        #region Properties

        /// <summary>
        /// Holds the last text produced by OnServerNotify; each notification overwrites it.
        /// </summary>
        private string _serverNotifyContent;

        public string ServerNotifyContent
        {
            get { return _serverNotifyContent; }
            set { Set(() => ServerNotifyContent, ref _serverNotifyContent, value); }
        }

        #endregion

        #region LifeCycle

        public SmallAssistSubViewModel(IDataModelProvider<SmallRoomPageModel> provider) : base(provider)
        {
        }

        #endregion

        #region IProtoMessageHandler

        public void OnProtoMessage(ProtoMessage message)
        {
            // Each case below assumes the payload's runtime type matches its command type.
            var proto = message.ProtoTuple.Proto;
            switch ((CommandType) message.CommandType)
            {
                case CommandType.SmallStudentEnterResult:
                    OnStudentEnterResult((StudentEnterResultProto) proto);
                    break;
                case CommandType.SmallRoomSnapshot:
                    OnRoomSnapshot((RoomSnapshotProto) proto);
                    break;
                case CommandType.SmallRoomInfo:
                    OnRoomInfo((RoomInfoProto) proto);
                    break;
                case CommandType.SmallMembership:
                    OnMemberShip((MembershipProto) proto);
                    break;
                case CommandType.SmallStageInfo:
                    OnStageInfo((StageInfoProto) proto);
                    break;
                case CommandType.SmallActiveStage:
                    OnActiveStage((ActiveStageProto) proto);
                    break;
                case CommandType.SmallUpdateStage:
                    OnUpdateStage((UpdateStageProto) proto);
                    break;
                case CommandType.SmallServerNotify:
                    OnServerNotify((ServerNotifyProto) proto);
                    break;
            }
        }

        private void OnStudentEnterResult(StudentEnterResultProto proto)
        {
            // Room info must be stored first, because OnMemberShip returns early while
            // DataModel.RoomInfo is null.
            OnRoomInfo(proto.RoomInfo);
            OnMemberShip(proto.RoomInfo.Membership);
        }

        private void OnRoomSnapshot(RoomSnapshotProto proto)
        {
            // A non-reset snapshot is applied only when no room info is held yet; otherwise the
            // state built from earlier messages is kept.
            if (proto.Reset || DataModel.RoomInfo == null)
            {
                UpdateRoomSnapshot(proto);
            }
        }

        private void OnRoomInfo(RoomInfoProto proto)
        {
            // Replaces the whole room info object, including its membership and stage info, rather
            // than merging fields.
            DataModel.RoomInfo = proto;
        }

        private void OnMemberShip(MembershipProto proto)
        {
            if (DataModel.RoomInfo == null) return;
            DataModel.RoomInfo.Membership = proto;
        }

        private void OnStageInfo(StageInfoProto proto)
        {
            if (DataModel.RoomInfo == null) return;
            DataModel.RoomInfo.StageInfo = proto;
        }

        private void OnActiveStage(ActiveStageProto proto)
        {
            var stageInfo = DataModel.RoomInfo?.StageInfo;
            // ElementAt looks the stage up by position, so StageIndex must lie within the Stage
            // list; a null stage info skips the whole update.
            var stage = stageInfo?.Stage.ElementAt(proto.StageIndex);
            if (stage == null) return;
            // Active index and time are recorded for every stage type; only LESSON and POSTCLASS
            // also set a class time.
            stageInfo.ActiveStageIndex = proto.StageIndex;
            stageInfo.CurrentTime = proto.ActiveTime;
            switch (stage.Type)
            {
                case StageType.LESSON:
                    OnStartClass(proto.ActiveTime);
                    break;
                case StageType.POSTCLASS:
                    OnEndClass(proto.ActiveTime);
                    break;
            }
        }

        private void OnUpdateStage(UpdateStageProto proto)
        {
            var stageInfo = DataModel.RoomInfo?.StageInfo;
            if (stageInfo == null) return;
            // Only the current index changes here; ActiveStageIndex and the class times stay as
            // OnActiveStage left them.
            stageInfo.CurrentStageIndex = proto.CurrentStageIndex;
        }

        private void OnEndClass(long endTime)
        {
            if (DataModel.RoomInfo == null) return;
            DataModel.RoomInfo.EndTime = endTime;
        }

        private void OnStartClass(long startTime)
        {
            if (DataModel.RoomInfo == null) return;
            DataModel.RoomInfo.StartTime = startTime;
        }

        private void OnServerNotify(ServerNotifyProto proto)
        {
            if (proto == null)
            {
                CommonLogger.Warn("command 'ServerNotify' error");
                return;
            }
            string content;
            if (proto.Type == ServerNotifyType.DESTROYROOMALERT)
            {
                // The wait is divided by 60 and by 1000 with integer division, so 300000 gives 5
                // and 90000 gives 1; without a wait value the text uses 2.
                var minutes = proto.DestroyRoomWaitSpecified
                    ? proto.DestroyRoomWait / 60L / 1000L
                    : 2L;
                content = $"教室将在{minutes}分钟后自动关闭";
            }
            else
            {
                // Any other notification type shows the server's message text as it is.
                content = proto.Message;
            }

            ServerNotifyContent = content;
        }

        #endregion

        #region IReplayPlayerMessageHandler

        public void OnReplayMessage(ReplayPlayerMessage message)
        {
            switch ((ReplayPlayerMessageType) message.MessageType)
            {
                case ReplayPlayerMessageType.SeekFinished:
                    // Only SeekFinished is handled; other replay message types are ignored.
                    OnSeekFinished((SmallReplaySimulateRoom) message.SimulateRoom);
                    break;
            }
        }

        public void OnSeekFinished(SmallReplaySimulateRoom simulateRoom)
        {
            if (simulateRoom == null) return;
            // Unlike OnRoomSnapshot, no Reset check applies here: the simulated room's result
            // replaces the current room info.
            UpdateRoomSnapshot(simulateRoom.ResultRoomSnapShot());
        }

        #endregion

        #region Private Method

        private void UpdateRoomSnapshot(RoomSnapshotProto roomSnapshot)
        {
            // A null snapshot leaves the current room info untouched.
            if (roomSnapshot == null) return;
            OnRoomInfo(roomSnapshot.RoomInfo);
        }

        #endregion
    }
}
