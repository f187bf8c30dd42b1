/*
 * GETs a reward ranking by its id, typed as RewardRankVo.
 */
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class RewardRankApi : BaseGetApi<RewardRankVo>
    {
        private readonly long _rankId;

        public RewardRankApi(long rankId)
        {
            _rankId = rankId;
        }

        protected override string RequestUrl => UrlFactory.FormatRewardRankUrl(_rankId);
    }
}
