/*
 * The replay metadata as the newer replay code reads it: the older EpisodeReplayInfoVO's fields,
 * the checksum flag under the newer spelling, and the OSS token the replay data is fetched with.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    public class EpisodeReplayInfoVo : json.EpisodeReplayInfoVO
    {
        public int Chf => CHF;

        // The token the replay data is fetched with.
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "replayDataOssToken")]
        public ReplayDataOssToken ReplayDataOssToken { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "summaryInfo")]
        public ReplaySummaryInfo SummaryInfo { get; set; }
    }

    /// <summary>
    /// Summary of a replay; PageToInfo lists the positions (npt, ms) where the page was turned.
    /// </summary>
    public class ReplaySummaryInfo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "pageToInfo")]
        public List<long> PageToInfo { get; set; }
    }
}
