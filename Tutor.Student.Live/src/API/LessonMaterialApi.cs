/*
 * GETs the flattened list of a lesson's materials.
 */
using System.Collections.Generic;
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    /// <summary>
    /// Reads the response as a list of EpisodeMaterialVo; the lesson id is readonly, so each
    /// instance serves one lesson and another lesson needs a new instance.
    /// </summary>
    public class LessonMaterialApi : BaseGetApi<List<EpisodeMaterialVo>>
    {
        private readonly int _lessonId;

        public LessonMaterialApi(int lessonId)
        {
            _lessonId = lessonId;
        }

        protected override string RequestUrl => UrlFactory.FormatLessonMaterialUrl(_lessonId);
    }
}
