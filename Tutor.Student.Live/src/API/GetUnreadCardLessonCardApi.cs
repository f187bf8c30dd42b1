/*
 * Describes a GET call for a lesson's unread cards, with the result typed as a list of
 * LessonCardVo. It only stores the lesson id and builds the URL from it.
 */
using System.Collections.Generic;
using Tutor.Foundation.Json;
using Tutor.Foundation.Service;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Student.API
{
    public class GetUnreadCardLessonCardApi : BaseGetApi<List<LessonCardVo>>
    {
        private readonly int _lessonId;

        public GetUnreadCardLessonCardApi(int lessonId)
        {
            _lessonId = lessonId;
        }

        protected override string RequestUrl
        {
            get { return UrlFactory.FormatUnreadLessonCardRecordsUrl(_lessonId); }
        }
    }
}
