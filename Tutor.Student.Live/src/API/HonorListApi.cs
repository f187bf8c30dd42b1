/*
 * GETs the honour list of a jam (exam) in a lesson as HonorRankListGroupVo.
 */
using System;
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Student.API
{
    public class HonorListApi : BaseGetApi<HonorRankListGroupVo>, IDisposable
    {
        private readonly int _jamId;
        private readonly int _lessonId;

        public HonorListApi(int jamId, int lessonId)
        {
            _jamId = jamId;
            _lessonId = lessonId;
        }

        protected override string RequestUrl => UrlFactory.FormatHonorRankListUrl(_jamId, _lessonId);

        public void Dispose()
        {
            Cleanup();
        }
    }
}
