/*
 * POSTs the answers of a one-to-one exercise; the server answers with the exercise report as
 * bytes, which the page hands on to the room.
 */
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class ExerciseReportApi : BasePostApi<object>
    {
        private readonly int _episodeId;

        public ExerciseReportApi(int episodeId)
        {
            _episodeId = episodeId;
        }

        protected override string RequestUrl => UrlFactory.FormatExerciseReportUrl(_episodeId);

        /// <summary>
        /// The report comes back as bytes.
        /// </summary>
        public void StartPost(object answers)
        {
            StartPost(answers, HttpResponseContentType.Binary);
        }
    }
}
