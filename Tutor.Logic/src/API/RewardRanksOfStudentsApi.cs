/*
 * GETs the total reward rankings of a team's students.
 */
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class RewardRanksOfStudentsApi : BaseGetApi<RewardRanksOfStudentsVo>
    {
        private readonly int _teamId;

        /// <summary>
        /// Only the team id shapes this request. It is stored unchecked and passed to
        /// UrlFactory.FormatRewardRanksOfStudents each time RequestUrl is read.
        /// </summary>
        public RewardRanksOfStudentsApi(int teamId)
        {
            _teamId = teamId;
        }

        protected override string RequestUrl => UrlFactory.FormatRewardRanksOfStudents(_teamId);
    }
}
