/*
 * POSTs that the student has read a team notice; the reply carries nothing the caller reads.
 */
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class TeamNoticeReadApi : BasePostApi<object>
    {
        private readonly int _teamNoticeId;

        public TeamNoticeReadApi(int teamNoticeId)
        {
            _teamNoticeId = teamNoticeId;
        }

        protected override string RequestUrl => UrlFactory.FormatTeamNoticeReadUrl(_teamNoticeId);
    }
}
