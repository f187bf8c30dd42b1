/*
 * GETs the coin rewards of a jam (exam), marking them read, as RewardTipsVo.
 */
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class JamRewardApi : BaseGetApi<RewardTipsVo>
    {
        private readonly int _jamId;

        public JamRewardApi(int jamId)
        {
            _jamId = jamId;
        }

        protected override string RequestUrl => UrlFactory.FormatJamRewardUrl(_jamId);
    }
}
