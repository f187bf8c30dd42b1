/*
 * GETs the current student's comment on an episode (rating, text, time, tags) as CommentVo.
 */
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Student.API
{
    public class GetCommentApi : BaseGetApi<CommentVo>
    {
        private readonly int _episodeId;

        public GetCommentApi(int episodeId)
        {
            _episodeId = episodeId;
        }

        protected override string RequestUrl => UrlFactory.FormatUserCommentUrl(_episodeId);
    }
}
