/*
 * POSTs the evaluated score of a speaking card (the values travel in the URL); the server
 * answers with the stored score.
 */
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class SubmitSpeakingScoreApi : BasePostApi<object, SpeakingScoreVo>
    {
        private readonly long _cardId;
        private readonly double _score;
        private readonly int _teamId;
        private readonly string _audioId;
        private readonly SubmitType _submitType;

        public SubmitSpeakingScoreApi(long cardId, double score, int teamId, string audioId, SubmitType submitType)
        {
            _cardId = cardId;
            _score = score;
            _teamId = teamId;
            _audioId = audioId;
            _submitType = submitType;
        }

        protected override string RequestUrl => UrlFactory.SubmitSpeakingScoreUrl(_cardId, _score, _teamId, _audioId, _submitType);
    }
}
