/*
 * Sign-in replies: a team's sign-in state and counts, the user's own sign-in result, and the
 * teams' sign-in ranking.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// Opt-in mapping: a missing signIn reads as false and a missing count as 0.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class TeamSignInInfo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "signIn")]
        public bool SignIn { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "signInUserCount")]
        public int SignInUserCount { get; set; }

        /// <summary>
        /// Both counts arrive as sent; nothing here checks that SignInUserCount stays within
        /// TotalUserCount.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "totalUserCount")]
        public int TotalUserCount { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class UserSignInInfo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "signIn")]
        public bool SignIn { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class SignInRank
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "scoreCommitted")]
        public bool ScoreCommitted { get; set; }

        /// <summary>
        /// Null when the reply has no signInRankItems, so callers must check before enumerating.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "signInRankItems")]
        public List<SignInRankItem> SignInRankItems { get; set; }
    }

    /// <summary>
    /// Adds no members: each item maps only teamId through TeamRankBase, while RankIndex has no
    /// JsonProperty and is set by the view.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class SignInRankItem : TeamRankBase
    {
    }
}
