/*
 * GETs the comment tags offered for an episode, grouped by rating, as a list of CommentTagGroupVo.
 */
using System.Collections.Generic;
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Student.API
{
    public class GetCommentTagsApi : BaseGetApi<List<CommentTagGroupVo>>
    {
        private readonly int _episodeId;

        public GetCommentTagsApi(int episodeId)
        {
            _episodeId = episodeId;
        }

        protected override string RequestUrl => UrlFactory.GetCommentTagsUrl(_episodeId);
    }
}
