/*
 * GETs the engine parameters, room servers and edge servers assigned to an episode as
 * ServerParams; the category goes into the URL in the server's spelling.
 */
using Newtonsoft.Json;
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.Assigner;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class ServerContentApi : BaseGetApi<ServerParams>
    {
        private readonly int _episodeId;
        private readonly EpisodeCategory _category;

        public ServerContentApi(int episodeId, EpisodeCategory category)
        {
            _episodeId = episodeId;
            _category = category;
        }

        protected override string RequestUrl =>
            UrlFactory.FormatRoomServerAndEdgeServerUrl(_episodeId, JsonConvert.SerializeObject(_category).Trim('"'));
    }
}
