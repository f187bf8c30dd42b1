/*
 * POSTs the student's comment on an episode (rating, text, chosen tags) as JSON.
 */
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Student.API
{
    public class PostCommentApi : BasePostApi<object>
    {
        protected override string RequestUrl => UrlFactory.GetUserPostCommentUrl();
    }
}
