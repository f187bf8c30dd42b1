/*
 * GETs what a mentor's card of one student in an episode shows.
 */
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    /// <summary>
    /// Reads the mentor's card for one student; the three ids fully determine the request.
    /// </summary>
    public class MentorStudentCardApi : BaseGetApi<MentorStudentCardVo>
    {
        private readonly int _userId;
        private readonly int _episodeId;
        private readonly int _teamId;

        /// <summary>
        /// The ids are stored as given, with no range checks, so zero or negative values go
        /// straight into the URL.
        /// </summary>
        public MentorStudentCardApi(int userId, int episodeId, int teamId)
        {
            _userId = userId;
            _episodeId = episodeId;
            _teamId = teamId;
        }

        /// <summary>
        /// The URL is rebuilt from the stored ids each time RequestUrl is read, in the order user,
        /// episode, team.
        /// </summary>
        protected override string RequestUrl => UrlFactory.FormatMentorStudentCardUrl(_userId, _episodeId, _teamId);
    }
}
