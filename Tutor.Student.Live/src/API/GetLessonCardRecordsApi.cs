/*
 * Describes a GET call for a lesson's card records, with the result typed as a list of
 * LessonCardVo. The URL is built from the stored lesson id.
 */
using System.Collections.Generic;
using Tutor.Foundation.Json;
using Tutor.Foundation.Service;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Student.API
{
    public class GetLessonCardRecordsApi : BaseGetApi<List<LessonCardVo>>
    {
        private readonly int _lessonId;

        public GetLessonCardRecordsApi(int lessonId)
        {
            _lessonId = lessonId;
        }

        protected override string RequestUrl
        {
            get { return UrlFactory.FormatGetLessonCardRecordsUrl(_lessonId); }
        }
    }
}
