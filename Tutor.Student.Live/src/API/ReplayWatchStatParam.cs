/*
 * The body of a replay watch-statistics post: the watched stretches, each with its wall-clock
 * start, its length in seconds and the replay positions it covered.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Tutor.Student.API
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ReplayWatchStatParam
    {
        [JsonProperty(PropertyName = "statParamEntries")]
        public List<ReplayWatchStatParamEntry> StatParamEntries { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ReplayWatchStatParamEntry
    {
        [JsonProperty(PropertyName = "startWatchTime")]
        public long StartWatchTime { get; set; }

        [JsonProperty(PropertyName = "durationInSeconds")]
        public int DurationInSeconds { get; set; }

        [JsonProperty(PropertyName = "startNpt")]
        public long StartNpt { get; set; }

        [JsonProperty(PropertyName = "endNpt")]
        public long EndNpt { get; set; }
    }
}
