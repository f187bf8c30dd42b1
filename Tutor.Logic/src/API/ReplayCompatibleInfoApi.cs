/*
 * GETs which replay data versions this client's replay version can play.
 */
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class ReplayCompatibleInfoApi : BaseGetApi<ReplayCompatibleInfoVo>
    {
        private readonly int _episodeId;
        private readonly int _replayClientVersion;

        /// <summary>
        /// Both values are stored unchecked and read only by RequestUrl.
        /// </summary>
        public ReplayCompatibleInfoApi(int episodeId, int replayClientVersion)
        {
            _episodeId = episodeId;
            _replayClientVersion = replayClientVersion;
        }

        /// <summary>
        /// UrlFactory receives the episode id first and the client's replay version second, so the
        /// reply is specific to that pair.
        /// </summary>
        protected override string RequestUrl => UrlFactory.FormatReplayCompatibleVersionUrl(_episodeId, _replayClientVersion);
    }
}
