/*
 * POSTs the request that creates the reward ranking of an episode.
 */
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class RewardRankCreateApi : BasePostApi<object>
    {
        private readonly int _episodeId;

        public RewardRankCreateApi(int episodeId)
        {
            _episodeId = episodeId;
        }

        protected override string RequestUrl => UrlFactory.FormatRewardRankCreateUrl(_episodeId);
    }
}
