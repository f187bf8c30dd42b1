/*
 * GETs an episode's replay metadata for one data version.
 */
using Tutor.Foundation.Json;
using Tutor.Logic.API.Base;
using Tutor.Logic.URL;

namespace Tutor.Logic.API
{
    public class ReplayInfoApi : BaseGetApi<EpisodeReplayInfoVo>
    {
        private readonly int _episodeId;
        private readonly int _dataVersion;

        /// <summary>
        /// dataVersion chooses which version's metadata is requested, typically one that
        /// ReplayCompatibleInfoApi reported as playable.
        /// </summary>
        public ReplayInfoApi(int episodeId, int dataVersion)
        {
            _episodeId = episodeId;
            _dataVersion = dataVersion;
        }

        /// <summary>
        /// The URL is rebuilt from both stored values each time it is read.
        /// </summary>
        protected override string RequestUrl => UrlFactory.FormatReplayInfoUrl(_episodeId, _dataVersion);
    }
}
