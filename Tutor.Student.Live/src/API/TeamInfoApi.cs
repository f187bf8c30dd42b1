/*
 * GETs the teams of an episode (episodes/{id}/teams) as a list of TeamVo.
 */
using System.Collections.Generic;
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class TeamInfoApi : BaseGetApi<List<TeamVo>>
    {
        private readonly int _episodeId;

        public TeamInfoApi(int episodeId)
        {
            _episodeId = episodeId;
        }

        protected override string RequestUrl => UrlFactory.FormatTeamGetterUrl(_episodeId);
    }
}
