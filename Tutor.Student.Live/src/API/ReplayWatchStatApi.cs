/*
 * POSTs the watched stretches of an episode's replay as JSON.
 */
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Student.API
{
    public class ReplayWatchStatApi : BasePostApi<ReplayWatchStatParam>
    {
        private readonly int _episodeId;

        public ReplayWatchStatApi(int episodeId)
        {
            _episodeId = episodeId;
        }

        protected override string RequestUrl => UrlFactory.FormatReplayWatchStatUrl(_episodeId);
    }
}
