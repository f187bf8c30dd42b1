/*
 * Records how far one user has watched one episode's replay. Unlike the DateTime fields elsewhere,
 * UpdateTime has no converter and stays the raw long from the JSON. AgendaLabelVo carries this
 * object as ReplayProgress.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ReplayProgressVo
    {
        [JsonProperty(PropertyName = "episodeId", NullValueHandling = NullValueHandling.Ignore)]
        public int EpisodeId { get; set; }

        [JsonProperty(PropertyName = "progress", NullValueHandling = NullValueHandling.Ignore)]
        public Double Progress { get; set; }

        [JsonProperty(PropertyName = "updateTime", NullValueHandling = NullValueHandling.Ignore)]
        public long UpdateTime { get; set; }

        [JsonProperty(PropertyName = "userId", NullValueHandling = NullValueHandling.Ignore)]
        public int UserId { get; set; }
    }
}
