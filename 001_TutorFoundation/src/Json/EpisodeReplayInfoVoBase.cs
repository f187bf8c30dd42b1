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

        // JSON name guessed: the replay info is taken to carry the token its data is fetched with.
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "replayDataOssToken")]
        public ReplayDataOssToken ReplayDataOssToken { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "summaryInfo")]
        public ReplaySummaryInfo SummaryInfo { get; set; }
    }

    /// <summary>
    /// Summary of a replay; PageToInfo lists the positions (npt, ms) where the page was turned
    /// (JSON names and shape guessed).
    /// </summary>
    public class ReplaySummaryInfo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "pageToInfo")]
        public List<long> PageToInfo { get; set; }
    }
}
