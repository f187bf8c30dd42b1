/*
 * Tracks the student's reward score and the reward ranking panel for a small-class room, driven by
 * live proto messages and by replay seek events. Room info from an enter result, a reset snapshot
 * or a replay seek stores the reward state in the shared page model. It then requests a ranking
 * when the rank id is positive and, for non-admin users in live sessions, starts a latest-score
 * request. Scores from that request or from reward-update messages all go through one UI-thread
 * method that keeps the first score as the original count. Ranking responses are shown only while
 * their id still matches the stored reward state.
 */
using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight.Command;
using ProtoBuf;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.CommonProto;
using Tutor.Foundation.Proto.SmallProto;
using Tutor.Foundation.Service;
using Tutor.Logic.API;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;
using Tutor.Student.Model;
using Tutor.Student.MVVM.Model;

namespace Tutor.Student.MVVM.SubViewModel
{

    public class SmallRewardSubViewModel : TutorViewModelBase<SmallRoomPageModel>, IProtoMessageHandler, IReplayPlayerMessageHandler
    {
        /// <summary>
        /// Optional callback run when the score changes after the first score has been received.
        /// </summary>
        public Action AwardAnimation { get; set; }

        private readonly IUserRoleService _userRoleService;
        private readonly GetLatestScoreApi _getScoreApi;

        private int _awardCount;
        /// <summary>
        /// Stays true until the first score arrives, so that score becomes OriAwardCount without
        /// triggering the animation.
        /// </summary>
        private bool _needSetOrigionAwardCount = true;

        private int _oriAwardCount;

        private bool _rewardRankVisible;
        private List<RewardRankingItem> _rewardRankingItems;

        public SmallRewardSubViewModel(
            IEpisodeService episodeService,
            IUserRoleService userRoleService,
            IDataModelProvider<SmallRoomPageModel> provider
            ) : base(provider)
        {
            _userRoleService = userRoleService;

            // In replay _getScoreApi stays null, so the null-conditional StartRequest in
            // OnRoomInfo does nothing.
            if (!episodeService.IsReplay)
            {
                _getScoreApi = new GetLatestScoreApi(episodeService.EpisodeDetail.Id);
                _getScoreApi.CompleteHandler = UpdateAwardCount;
                AddToCleanupList(_getScoreApi);
            }
        }


        public int AwardCount
        {
            get => _awardCount;
            set => Set(() => AwardCount, ref _awardCount, value);
        }
        public int OriAwardCount
        {
            get => _oriAwardCount;
            set => Set(() => OriAwardCount, ref _oriAwardCount, value);
        }
        public bool RewardRankVisible
        {
            get => _rewardRankVisible;
            set => Set(() => RewardRankVisible, ref _rewardRankVisible, value);
        }

        public List<RewardRankingItem> RewardRankingItems
        {
            get => _rewardRankingItems;
            set => Set(() => RewardRankingItems, ref _rewardRankingItems, value);
        }

        /// <summary>
        /// Other command types are ignored; each cast relies on the proto matching its command
        /// type.
        /// </summary>
        public void OnProtoMessage(ProtoMessage message)
        {
            IExtensible proto = message.ProtoTuple.Proto;

            switch (message.CommandType)
            {
                case CommandType.SmallStudentEnterResult:
                    OnStudentEnterResult((StudentEnterResultProto)proto);
                    break;
                case CommandType.SmallRoomInfo:
                    OnRoomInfo((RoomInfoProto)proto);
                    break;
                case CommandType.SmallRoomSnapshot:
                    OnRoomSnapshot((RoomSnapshotProto)proto);
                    break;
                case CommandType.UserRewardUpdated:
                    OnUserRewardUpdated((UserRewardUpdatedProto)proto);
                    break;
                case CommandType.SmallRewardState:
                    OnRewardState((RewardStateProto)proto);
                    break;
            }
        }

        private void OnStudentEnterResult(StudentEnterResultProto proto)
        {
            OnRoomInfo(proto.RoomInfo);
        }

        private void OnRoomInfo(RoomInfoProto proto)
        {
            OnRewardState(proto.RewardState);
            // If _userRoleService is null, the lifted comparison null == false is false, so
            // neither admins nor a missing service start the score request.
            if (_userRoleService?.IsAdmin == false)
            {
                _getScoreApi?.StartRequest();
            }
        }

        private void OnUserRewardUpdated(UserRewardUpdatedProto proto)
        {
            UpdateAwardCount(proto.TotalScore);
        }

        private void OnRewardState(RewardStateProto proto)
        {
            // Stored before the ranking request so OnRequestRewardRankComplete can compare the
            // response id against it.
            DataModel.RoomInfo.RewardState = proto;
            long rankId = proto.RankId;
            if (rankId > 0)
            {
                RequstRewardRankData(rankId);
            }
            else
            {
                // Only the visibility is cleared; RewardRankingItems keeps its previous list.
                RewardRankVisible = false;
            }
        }

        private void OnRoomSnapshot(RoomSnapshotProto proto)
        {
            // Snapshots without the reset flag leave reward state untouched.
            if (proto.Reset)
            {
                UpdateRoomSnapshot(proto);
            }
        }

        private void UpdateAwardCount(RewardVo reward)
        {
            UpdateAwardCount(reward.Score);
        }

        private void UpdateAwardCount(int score)
        {
            // Runs on the UI thread so the bound properties change there. For example, a first
            // score of 5 sets OriAwardCount and AwardCount to 5 with no animation. A later 8 fires
            // AwardAnimation and sets AwardCount to 8 while OriAwardCount stays 5. A repeated 8
            // fires nothing.
            UIHelper.RunInUIThread(() =>
            {
                if (_needSetOrigionAwardCount)
                {
                    OriAwardCount = score;
                }
                if (AwardCount != score && AwardCount != score && !_needSetOrigionAwardCount)
                {
                    AwardAnimation?.Invoke();
                }
                AwardCount = score;
                _needSetOrigionAwardCount = false;
            });
        }

        private void RequstRewardRankData(long rankId)
        {
            // Each call creates a new request registered for cleanup, so several can be in flight
            // at once.
            var api = new RewardRankApi(rankId);
            api.CompleteHandler = OnRequestRewardRankComplete;
            AddToCleanupList(api);
            api.StartRequest();
        }
        private void OnRequestRewardRankComplete(RewardRankVo rank)
        {
            // Drops stale responses. If a request for rank 3 is followed by a state with rank 4,
            // the reply for 3 no longer matches and is ignored. A null RewardState never matches.
            if (rank.Id == DataModel.RoomInfo.RewardState?.RankId)
            {
                RewardRankVisible = true;
                RewardRankingItems = rank.RewardRankingItems;
            }
        }

        private void UpdateRoomSnapshot(RoomSnapshotProto proto)
        {
            // Null arrives from replay when the simulated room is not a SmallReplaySimulateRoom.
            if (proto == null)
            {
                return;
            }
            OnRoomInfo(proto.RoomInfo);
        }

        public void OnReplayMessage(ReplayPlayerMessage message)
        {
            // Only SeekFinished is handled; every other replay message is ignored.
            switch (message.MessageType)
            {
                case ReplayPlayerMessageType.SeekFinished:
                    OnSeekFinished(message.SimulateRoom as SmallReplaySimulateRoom);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Rebuilds reward state from the seek result through the same path as a live reset
        /// snapshot.
        /// </summary>
        private void OnSeekFinished(SmallReplaySimulateRoom smallReplaySimulateRoom)
        {
            UpdateRoomSnapshot(smallReplaySimulateRoom?.ResultRoomSnapShot());
        }
    }
}
