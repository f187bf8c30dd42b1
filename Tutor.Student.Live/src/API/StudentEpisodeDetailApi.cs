/*
 * GETs one episode as the student sees it (status, categories, teacher, room key) as EpisodeDetailVo.
 */
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class StudentEpisodeDetailApi : BaseGetApi<EpisodeDetailVo>
    {
        private readonly int _episodeId;

        public StudentEpisodeDetailApi(int episodeId)
        {
            _episodeId = episodeId;
        }

        protected override string RequestUrl => UrlFactory.FormatStudentEpisodeGetterUrl(_episodeId);
    }
}
