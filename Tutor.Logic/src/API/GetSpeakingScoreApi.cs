/*
 * GETs the student's stored score of a speaking card (404 while there is none).
 */
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class GetSpeakingScoreApi : BaseGetApi<SpeakingScoreVo>
    {
        private readonly long _cardId;

        public GetSpeakingScoreApi(long cardId)
        {
            _cardId = cardId;
        }

        protected override string RequestUrl => UrlFactory.GetSpeakingScoreUrl(_cardId);
    }
}
