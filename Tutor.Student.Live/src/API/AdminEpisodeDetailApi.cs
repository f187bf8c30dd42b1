/*
 * Describes a GET call for a class session's details, with the result typed as EpisodeDetailVo.
 * The URL is built from the episode id and a replay flag, both fixed when the object is
 * constructed.
 */
using Tutor.Foundation.Json;
using Tutor.Foundation.Service;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Student.API
{
    public class AdminEpisodeDetailApi : BaseGetApi<EpisodeDetailVo>
    {
        private readonly int _episodeId;
        private readonly bool _isReplay;

        public AdminEpisodeDetailApi(int episodeId, bool isReplay)
        {
            _episodeId = episodeId;
            _isReplay = isReplay;
        }

        protected override string RequestUrl
        {
            get { return UrlFactory.FormatInternalEpisodeGetterUrl(_episodeId, _isReplay); }
        }
    }
}
