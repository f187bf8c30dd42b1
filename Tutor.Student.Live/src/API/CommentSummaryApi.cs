/*
 * POSTs a list of episode ids (as JSON) and reads back, per episode, whether the student has
 * commented and may comment.
 */
using System.Collections.Generic;
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class CommentSummaryApi : BasePostApi<object, List<CommentSummaryVo>>
    {
        protected override string RequestUrl => UrlFactory.GetUserCommentSummaryUrl();
    }
}
