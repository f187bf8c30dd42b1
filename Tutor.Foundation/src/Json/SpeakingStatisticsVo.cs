/*
 * Maps per-card statistics for an episode, keyed by student id: one map of rank levels and one of
 * scores, plus when card reading started.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
	/// <summary>
	/// 口语卡的统计信息
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class SpeakingStatisticsVo
	{
		[JsonProperty(PropertyName = "speakingCardId", NullValueHandling = NullValueHandling.Ignore)]
		public int SpeakingCardId { get; set; }

		[JsonProperty(PropertyName = "episodeId", NullValueHandling = NullValueHandling.Ignore)]
		public int EpisodeId { get; set; }

		/// <summary>
		/// JSON object keys are strings; Newtonsoft parses them to int, so a non-numeric key fails
		/// deserialization.
		/// </summary>
		[JsonProperty(PropertyName = "studentRankLevelMap", NullValueHandling = NullValueHandling.Ignore)]
		public Dictionary<int, int> StudentRankLevelMap { get; set; }

		/// <summary>
		/// Bound to the key studentScoremap exactly as written.
		/// </summary>
		[JsonProperty(PropertyName = "studentScoremap", NullValueHandling = NullValueHandling.Ignore)]
		public Dictionary<int, double> StudentScoreMap { get; set; }

        [JsonProperty(PropertyName="startCardReadingTime",NullValueHandling=NullValueHandling.Ignore)]
        public long StartCardReadingTime { get; set; }

    }
}
