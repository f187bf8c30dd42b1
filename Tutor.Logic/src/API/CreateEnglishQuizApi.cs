/*
 * Posts a new single-question English quiz for an episode, giving the base a string body with a
 * JSON UTF-8 content type.
 */
using Tutor.Foundation.HTTP;
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class CreateEnglishQuizApi : BasePostApi<SingleQuestionQuizParamVo, SingleQuestionQuizVo>
    {
        private readonly int _episodeId;

        public CreateEnglishQuizApi(int episodeId) : base(HttpRequestBodyContentType.String,
            "application/json; charset=utf-8")
        {
            _episodeId = episodeId;
        }

        /// <summary>
        /// The URL is rebuilt from the episode id on every read.
        /// </summary>
        protected override string RequestUrl => UrlFactory.GetCreateEnglishQuizUrl(_episodeId);
    }
}
