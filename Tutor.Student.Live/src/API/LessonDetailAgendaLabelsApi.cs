/*
 * GETs the labels of a lesson's agenda items (read marks, homework state, jam report, replay progress).
 */
using System.Collections.Generic;
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class LessonDetailAgendaLabelsApi : BaseGetApi<List<AgendaLabelVo>>
    {
        private readonly int _lessonId;

        public LessonDetailAgendaLabelsApi(int lessonId)
        {
            _lessonId = lessonId;
        }

        protected override string RequestUrl => UrlFactory.FormatLessonAgendaLabelsUrl(_lessonId);
    }
}
