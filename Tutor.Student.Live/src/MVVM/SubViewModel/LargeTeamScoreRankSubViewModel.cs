/*
 * Decides from large-room proto messages and replay seeks whether the class score leaderboard is
 * shown, and fetches it when it is. Enter results, reset snapshots, room info and direct
 * team-score-state messages all end in OnTeamScoreState, which sets NeedShowRank and then either
 * requests the rank or hides it. ShowTeamScoreRank remembers the rank id, starts an episode
 * rank-list request and, on the UI thread, fills RankItems with the first ten rows plus the rows
 * of the viewer's own teams. Rank-updated messages fetch the new rank id directly, and H5 dialog
 * messages refetch the last rank while it is visible.
 */
using System.Linq;
using ProtoBuf;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.CommonProto;
using Tutor.Foundation.Proto.LargeProto;
using Tutor.Logic.API;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;
using Tutor.Student.Model;
using Tutor.Student.MVVM.Model;

namespace Tutor.Student.MVVM.SubViewModel
{
    public class LargeTeamScoreRankSubViewModel : LargeTeamRankSubViewModelBase, IProtoMessageHandler,
        IReplayPlayerMessageHandler
    {
        public LargeTeamScoreRankSubViewModel(IDataModelProvider<LargeRoomPageModel> provider) : base(provider)
        {
            RankTitle = "班级积分榜";
        }

        /// <summary>
        /// Last rank id passed to ShowTeamScoreRank; the H5 dialog handler reuses it to refetch. It
        /// stays 0 until a first request is made.
        /// </summary>
        private long _preRankId;

        /// <summary>
        /// Becomes true once any rank response reaches the UI thread and is never reset in this
        /// class.
        /// </summary>
        private bool _firstTeamScoreRankList;

        public bool FirstTeamScoreRankList
        {
            get => _firstTeamScoreRankList;
            set => Set(() => FirstTeamScoreRankList, ref _firstTeamScoreRankList, value);
        }

        private bool _canShowTheBestHonor;

        /// <summary>
        /// Refreshed on every non-null team score state from the data model's full-attendance
        /// status.
        /// </summary>
        public bool CanShowTheBestHonor
        {
            get => _canShowTheBestHonor;
            set => Set(() => CanShowTheBestHonor, ref _canShowTheBestHonor, value);
        }

        #region IMessageHandler

        /// <summary>
        /// Each case casts the payload to the type expected for its command; commands not listed
        /// are ignored.
        /// </summary>
        public void OnProtoMessage(ProtoMessage message)
        {
            IExtensible proto = message.ProtoTuple.Proto;
            switch (message.CommandType)
            {
                case CommandType.LargeStudentEnterResult:
                    OnStudentEnterResult((StudentEnterResultProto) proto);
                    break;
                case CommandType.LargeMentorEnterResult:
                    OnMentorEnterResult((MentorEnterResultProto) proto);
                    break;
                case CommandType.LargeRoomSnapshot:
                    OnRoomSnapshot((RoomSnapshotProto) proto);
                    break;
                case CommandType.LargeRoomInfo:
                    OnRoomInfo((RoomInfoProto) proto);
                    break;
                case CommandType.LargeTeamScoreState:
                    OnTeamScoreState((TeamScoreStateProto) proto);
                    break;
                case CommandType.H5Dialog:
                    OnH5DialogProto((H5DialogProto) proto);
                    break;
                case CommandType.LargeTeamScoreRankUpdated:
                    // This path skips the state check, but the response is only shown if
                    // NeedShowRank is already true when it arrives.
                    ShowTeamScoreRank(((TeamScoreRankUpdatedProto) proto).RankId);
                    break;
            }
        }


        /// <summary>
        /// Only refetches while the rank is visible, using the last requested rank id.
        /// </summary>
        private void OnH5DialogProto(H5DialogProto proto)
        {
            if (ShowRank)
            {
                ShowTeamScoreRank(_preRankId);
            }
        }

        /// <summary>
        /// Only reset snapshots are applied here; others are ignored.
        /// </summary>
        public void OnRoomSnapshot(RoomSnapshotProto proto)
        {
            if (proto.Reset)
            {
                UpdateRoomSnapshot(proto);
            }
        }

        /// <summary>
        /// The null guard covers replay seeks, where a null room yields a null snapshot.
        /// </summary>
        public void UpdateRoomSnapshot(RoomSnapshotProto proto)
        {
            if (proto == null)
            {
                return;
            }

            OnRoomInfo(proto.RoomInfo);
        }

        private void OnStudentEnterResult(StudentEnterResultProto proto)
        {
            OnRoomInfo(proto.RoomInfo);
        }

        /// <summary>
        /// Team info is applied first so MentorTeamIds is filled before room info can trigger a
        /// rank request that filters on it.
        /// </summary>
        private void OnMentorEnterResult(MentorEnterResultProto proto)
        {
            OnTeamInfo(proto.TeamInfo);
            OnRoomInfo(proto.RoomInfo);
        }

        private void OnRoomInfo(RoomInfoProto proto)
        {
            OnTeamScoreState(proto.TeamScoreState);
        }

        internal void OnTeamScoreState(TeamScoreStateProto proto)
        {
            if (proto == null)
            {
                return;
            }
            // Reads the data model's room info, not the proto, so it depends on the data model
            // already holding current state.
            CanShowTheBestHonor = DataModel.RoomInfo.FullAttendanceState.Status == FullAttendanceState.ShowRank;
            // The rank is shown only when the state is specified and equals 100; any other state,
            // or no state, hides it.
            NeedShowRank = proto.StateSpecified && proto.State == 100;

            if (NeedShowRank)
            {
                ShowTeamScoreRank(proto.RankId);
            }
            else
            {
                HideTeamScoreRank();
            }
        }

        #endregion

        private void HideTeamScoreRank()
        {
            ShowRank = false;
            // Rows are cleared as well as hidden so stale entries are not shown on the next
            // display.
            RankItems.Clear();
        }

        private void ShowTeamScoreRank(long rankId)
        {
            _preRankId = rankId;
            var api = new EpisodeTeamScoreRankListApi(EpisodeService.EpisodeDetail.Id, rankId)
            {
                CompleteHandler = (result) =>
                {
                    // The request callback is marshalled so RankItems and the bound flags change
                    // on the UI thread.
                    UIHelper.RunInUIThread(() =>
                    {
                        FirstTeamScoreRankList = true;
                        // Rechecked because the state may have switched to hidden while the
                        // request was in flight.
                        if (NeedShowRank)
                        {
                            RankItems.Clear();
                            // Index counts every item in result order, so RankIndex is the
                            // position in the full list: a student's team that is the 25th item
                            // becomes the 11th row with RankIndex 25.
                            int index = 0;
                            // Students never get MentorTeamIds filled, but the IsMentor test
                            // short-circuits before the set is read.
                            foreach (var item in result.Items)
                            {
                                ++index;
                                // 10个固定信息
                                if (RankItems.Count < 10)
                                {
                                    item.RankIndex = index;
                                    // True only when Honors is non-null and contains a Best honor.
                                    item.ShowTheBestHonor = item.Honors?.Exists(h => h.HonorType == TeamHonorType.Best) == true;
                                    RankItems.Add(item);
                                }
                                // 第11行是用户班级信息
                                // 如果当前用户是学生
                                // 第11行需要显示学生自己的班级信息
                                else if (!IsMentor && item.TeamId == TeamService.Team.TeamId
                                         // 如果是老师
                                         // 从第11行起需要显示当前老师对应的班级信息列表
                                         || IsMentor && MentorTeamIds.Contains(item.TeamId))
                                {
                                    item.RankIndex = index;
                                    item.ShowTheBestHonor = item.Honors?.Exists(h => h.HonorType == TeamHonorType.Best) == true;
                                    RankItems.Add(item);
                                }
                            }
                            ShowRank = true;
                        }
                    });
                },
            };
            // The request is registered in the cleanup list before it starts.
            AddToCleanupList(api);
            api.StartRequest();
        }

        /// <summary>
        /// Only SeekFinished is handled; other replay messages are ignored.
        /// </summary>
        public void OnReplayMessage(ReplayPlayerMessage message)
        {
            switch (message.MessageType)
            {
                case ReplayPlayerMessageType.SeekFinished:
                    OnSeekFinished((LargeReplaySimulateRoom) message.SimulateRoom);
                    break;
            }
        }

        private void OnSeekFinished(LargeReplaySimulateRoom largeReplaySimulateRoom)
        {
            // After a seek, the replay room's resulting snapshot is applied whatever its Reset
            // flag, and a null room is ignored.
            UpdateRoomSnapshot(largeReplaySimulateRoom?.ResultRoomSnapShot());
        }
    }
}
