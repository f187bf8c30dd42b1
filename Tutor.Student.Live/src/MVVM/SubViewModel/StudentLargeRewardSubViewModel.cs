/*
 * Tracks whether the student's coin count should be shown in a large room and keeps that count
 * current. The enter result sets display from the room config's coin rank support and then fetches
 * the latest score. Reward updates are applied locally when they match the held count and
 * otherwise trigger a fresh fetch. Fetching goes through UpdateStudentCoinCount, which does
 * nothing while display is off.
 */
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.CommonProto;
using Tutor.Foundation.Proto.LargeProto;
using Tutor.Foundation.Service;
using Tutor.Logic.API;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;

namespace Tutor.Student.MVVM.SubViewModel
{
    public class StudentLargeRewardSubViewModel : TutorViewModelBase, IProtoMessageHandler
    {
        #region Variables

        private readonly IEpisodeService _episodeService;
        private readonly ITeamService _teamService;

        #endregion

        #region Properties

        private bool _needShowStudentCoinCount;

        public bool NeedShowStudentCoinCount
        {
            get { return _needShowStudentCoinCount; }
            set { Set(() => NeedShowStudentCoinCount, ref _needShowStudentCoinCount, value); }
        }

        private int _studentCoinCount;

        public int StudentCoinCount
        {
            get { return _studentCoinCount; }
            set { Set(() => StudentCoinCount, ref _studentCoinCount, value); }
        }

        #endregion

        #region LifeCycle

        public StudentLargeRewardSubViewModel(IEpisodeService episodeService, ITeamService teamService)
        {
            _episodeService = episodeService;
            _teamService = teamService;
        }

        #endregion

        #region 消息处理

        public void OnProtoMessage(ProtoMessage message)
        {
            var proto = message.ProtoTuple.Proto;
            switch ((CommandType) message.CommandType)
            {
                case CommandType.LargeStudentEnterResult:
                    OnStudentEnterResult((StudentEnterResultProto) proto);
                    break;
                case CommandType.UserRewardUpdated:
                    OnUserRewardUpdated((UserRewardUpdatedProto) proto);
                    break;
            }
        }

        private void OnStudentEnterResult(StudentEnterResultProto proto)
        {
            // The student-specific base config wins; the general room config is used only when
            // StudentRoomConfig or its BaseConfig is null.
            OnRoomConfig(proto.StudentRoomConfig?.BaseConfig ?? proto.RoomConfig);
        }

        private void OnRoomConfig(RoomConfigProto proto)
        {
            // A missing reward rank config counts as no support, and the flag must be set before
            // the fetch below, which checks it.
            NeedShowStudentCoinCount = proto.RewardRankConfig?.CoinRankSupport ?? false;
            UpdateStudentCoinCount();
        }

        private void OnUserRewardUpdated(UserRewardUpdatedProto proto)
        {
            if (!NeedShowStudentCoinCount) return;
            // Detects a missed update: with 10 held, delta 5 and total 15 the total is taken
            // directly, but a total of 20 means the local count drifted, so the score is fetched
            // again.
            if (StudentCoinCount + proto.DeltaScore != proto.TotalScore)
            {
                UpdateStudentCoinCount();
            }
            else
            {
                StudentCoinCount = proto.TotalScore;
            }
        }

        /// <summary>
        /// 更新学生金币数量
        /// </summary>
        private void UpdateStudentCoinCount()
        {
            if (!NeedShowStudentCoinCount) return;
            // Requests the score for the current episode and team, using 0 as team id when no team
            // is set; the completion handler overwrites StudentCoinCount with the returned score.
            var api = new GetLatestScoreApi(_episodeService.EpisodeDetail.Id, _teamService.Team?.TeamId ?? 0)
            {
                CompleteHandler = result => { StudentCoinCount = result.Score; }
            };
            // The request is added to the base class's cleanup list before it starts.
            AddToCleanupList(api);
            api.StartRequest();
        }

        #endregion
    }
}
