/*
 * An episode's team score ranking: its rows in order, each with the team's name, score, place and
 * honours; ShowTheBestHonor is set by the view, not the server.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// Rows are kept in the order the server sends them; Items is null when the key is missing.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class EpisodeTeamScoreRankListVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "items")]
        public List<EpisodeTeamScoreRankItemVo> Items { get; set; }
    }

    /// <summary>
    /// The setter of ShowTheBestHonor calls the Set method inherited from TeamRankBase.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class EpisodeTeamScoreRankItemVo : TeamRankBase
    {
        private bool _showTheBestHonor;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "teamName")]
        public string TeamName { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "score")]
        public int Score { get; set; }

        /// <summary>
        /// Ordinal is the place as the server sends it; it is 0 when absent.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "ordinal")]
        public int Ordinal { get; set; }

        /// <summary>
        /// Honors is null, not empty, when the team has none in the response.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "honors")]
        public List<TeamHonorVo> Honors { get; set; }

        /// <summary>
        /// This property has no JsonProperty, so under OptIn serialization it is neither read nor
        /// written; it stays false until code sets it.
        /// </summary>
        public bool ShowTheBestHonor
        {
            get { return _showTheBestHonor; }
            set { Set(ref _showTheBestHonor, value, "ShowTheBestHonor"); }
        }
    }

    /// <summary>
    /// Holds one honor, described only by its TeamHonorType.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class TeamHonorVo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "honorType")]
        public TeamHonorType HonorType { get; set; }
    }
}
