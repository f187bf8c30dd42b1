/*
 * GETs the coin rewards of a homework (marking them read) as RewardTipsVo.
 */
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class HomeworkRewardApi : BaseGetApi<RewardTipsVo>
    {
        private readonly int _episodeId;
        private readonly int _homeworkId;

        public HomeworkRewardApi(int episodeId, int homeworkId)
        {
            _episodeId = episodeId;
            _homeworkId = homeworkId;
        }

        protected override string RequestUrl => UrlFactory.FormatHomeworkRewardUrl(_episodeId, _homeworkId);
    }
}
