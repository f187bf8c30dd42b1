/*
 * Describes a POST that marks a lesson's cards as read. It passes a form body type and a JSON
 * content-type string to the base, types the result as a list of ints, and builds the URL from the
 * lesson id.
 */
using System.Collections.Generic;
using Tutor.Foundation.Service;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Student.API
{
    public class PostLessonCardReadApi : BasePostApi<List<int>>
    {
        private readonly int _lessonId;

        public PostLessonCardReadApi(int lessonId) : base(HttpRequestBodyContentType.FormUrlEncoded, "application/json; charset=utf-8")
        {
            _lessonId = lessonId;
        }

        protected override string RequestUrl
        {
            get { return UrlFactory.FormatPostLessonCardReadUrl(_lessonId); }
        }
    }
}
