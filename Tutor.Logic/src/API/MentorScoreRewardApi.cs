/*
 * GETs one page (from a cursor, at most limit rows) of an episode's team score ranking for the mentor.
 */
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class MentorScoreRewardApi : BaseGetApi<MentorScoreRankVo>
    {
        private readonly string _startCursor;
        private readonly int _episodeId;
        private readonly int _limit;

        public MentorScoreRewardApi(string startCursor, int episodeId, int limit)
        {
            _startCursor = startCursor;
            _episodeId = episodeId;
            _limit = limit;
        }

        protected override string RequestUrl => UrlFactory.FormatMentorPersonRewardApi(_startCursor, _episodeId, _limit);
    }
}
