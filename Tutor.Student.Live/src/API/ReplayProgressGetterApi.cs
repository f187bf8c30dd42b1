/*
 * GETs how far the student has watched an episode's replay as ReplayProgressVo.
 */
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class ReplayProgressGetterApi : BaseGetApi<ReplayProgressVo>
    {
        private readonly int _episodeId;

        public ReplayProgressGetterApi(int episodeId)
        {
            _episodeId = episodeId;
        }

        protected override string RequestUrl => UrlFactory.FormatEpisodeReplayProgressUrl(_episodeId);
    }
}
