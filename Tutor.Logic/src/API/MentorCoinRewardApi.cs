/*
 * GETs one page (from a cursor, at most limit rows) of a team's student reward ranking for the mentor.
 */
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class MentorCoinRewardApi : BaseGetApi<MentorCoinRankVo>
    {
        private readonly string _startCursor;
        private readonly int _episodeId;
        private readonly int _teamId;
        private readonly int _limit;

        public MentorCoinRewardApi(string startCursor, int episodeId, int teamId, int limit)
        {
            _startCursor = startCursor;
            _episodeId = episodeId;
            _teamId = teamId;
            _limit = limit;
        }

        protected override string RequestUrl => UrlFactory.FormatMentorTeamRewardApi(_startCursor, _episodeId, _teamId, _limit);
    }
}
