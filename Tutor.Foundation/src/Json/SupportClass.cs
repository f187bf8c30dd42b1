/*
 * Defines the JSON data objects for filter options, replay compatibility, rewards and reward
 * rankings, users, speaking scores and statistics, team average-star rankings and renewal tips.
 * Every class opts in to Newtonsoft.Json serialization, so only members marked with JsonProperty
 * are written or read, under the camel-case key given in each attribute. Each property keeps its
 * value in a private field and writes through MVVM Light's Set, which stores the value and raises
 * PropertyChanged only when it differs from the old one, so bound views refresh only on real
 * changes. Ranking objects nest: a reward rank holds items that each hold a user, and a team rank
 * holds leading items plus one separate item of the same type.
 */
using System.Collections.Generic;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// A selectable filter option made of an id, a display name and a value.
    /// NullValueHandling.Ignore drops null strings when writing and skips JSON nulls when reading,
    /// so an absent or null name or value stays null after parsing rather than becoming an empty
    /// string.
    /// </summary>
    [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
    public class OptionVo : GalaSoft.MvvmLight.ObservableObject
    {

        #region Member_Field

        private int _Id;

        private string _Name;

        private string _Value;

        #endregion

        #region Member_Functions

        /// <returns>"Id", "int32", null /data/ "对象唯一标识"</returns>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, PropertyName = "id")]
        public int Id
        {
            get
            {
				return this._Id;
            }
            set {
				// Set compares the new value with the stored one using the type's default
				// equality, so assigning the current id again stores nothing and raises no
				// PropertyChanged; every setter in these classes follows the same rule.
				this.Set(ref this._Id, value, "Id");
            }
        }
        /// <returns>"Name", "string", null /data/ "名称"</returns>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, PropertyName = "name")]
        public string Name
        {
            get
            {
				return this._Name;
            }
            set {
				this.Set(ref this._Name, value, "Name");
            }
        }
        /// <returns>"Value", "string", null /data/ "值"</returns>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, PropertyName = "value")]
        public string Value
        {
            get
            {
				return this._Value;
            }
            set {
				this.Set(ref this._Value, value, "Value");
            }
        }

        #endregion

        /// <summary>
        /// True when Value is null or empty, which marks the option that applies no filter; for
        /// example Value "" gives true and Value "3" gives false. It has no JsonProperty, so opt-in
        /// serialization never writes or reads it, and it is computed on each read with no change
        /// notice of its own; only the Value setter raises one.
        /// </summary>
        public bool IsAllFilter
        {
            get { return string.IsNullOrEmpty(Value); }
        }
    }

}







namespace Tutor.Foundation.Json
{

    /// <summary>
    /// Holds the list of protocol version numbers reported as compatible for replay. The array is
    /// replaced as a whole through the setter, and Set compares array references, so a new array
    /// raises PropertyChanged even when its contents equal the old one, while changing elements in
    /// place raises nothing.
    /// </summary>
    [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
    public class ReplayCompatibleInfoVo : GalaSoft.MvvmLight.ObservableObject
    {

        #region Member_Field

        private int[] _CompatibleVersions;

        #endregion

        #region Member_Functions

        /// <returns>"CompatibleVersions", "array", Json.ReplayCompatibility /data/ "可用的回放和未知板书协议版本号列表"</returns>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, PropertyName = "compatibleVersions")]
        public int[] CompatibleVersions
        {
            get
            {
				return this._CompatibleVersions;
            }
            set {
				this.Set(ref this._CompatibleVersions, value, "CompatibleVersions");
            }
        }

        #endregion

    }

}







namespace Tutor.Foundation.Json
{

    /// <summary>
    /// A single user's reward score. UserId is a 64-bit long here, wider than the int Id used by
    /// UserVo, and Score is a whole number; a missing or null key leaves either at 0.
    /// </summary>
    [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
    public class RewardVo : GalaSoft.MvvmLight.ObservableObject
    {

        #region Member_Field

        private long _UserId;

        private int _Score;

        #endregion

        #region Member_Functions

        /// <returns>"UserId", "long", null /data/ "用户ID"</returns>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, PropertyName = "userId")]
        public long UserId
        {
            get
            {
				return this._UserId;
            }
            set {
				this.Set(ref this._UserId, value, "UserId");
            }
        }
        /// <returns>"Score", "int32", null /data/ "得分"</returns>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, PropertyName = "score")]
        public int Score
        {
            get
            {
				return this._Score;
            }
            set {
				this.Set(ref this._Score, value, "Score");
            }
        }

        #endregion

    }

}







namespace Tutor.Foundation.Json
{

    /// <summary>
    /// The user identity shown inside rankings: a numeric id, an avatar id kept as a string and a
    /// nickname. It is the nested user of RewardRankingItem and is parsed recursively when that
    /// item is read.
    /// </summary>
    [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
    public class UserVo : GalaSoft.MvvmLight.ObservableObject
    {

        #region Member_Field

        private int _Id;

        private string _AvatarId;

        private string _Nickname;

        #endregion

        #region Member_Functions

        /// <returns>"Id", "int32", null /data/ "用户Id"</returns>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, PropertyName = "id")]
        public int Id
        {
            get
            {
				return this._Id;
            }
            set {
				this.Set(ref this._Id, value, "Id");
            }
        }
        /// <returns>"AvatarId", "string", null /data/ "头像Id"</returns>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, PropertyName = "avatarId")]
        public string AvatarId
        {
            get
            {
				return this._AvatarId;
            }
            set {
				this.Set(ref this._AvatarId, value, "AvatarId");
            }
        }
        /// <returns>"Nickname", "string", null /data/ "用户昵称"</returns>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, PropertyName = "nickname")]
        public string Nickname
        {
            get
            {
				return this._Nickname;
            }
            set {
				this.Set(ref this._Nickname, value, "Nickname");
            }
        }

        #endregion

    }

}







namespace Tutor.Foundation.Json
{

    /// <summary>
    /// One row of a reward ranking: the place, the score and the user it belongs to. Ranking and
    /// Score are plain ints, so a missing key or a JSON null leaves them at 0, because
    /// NullValueHandling.Ignore skips nulls on read instead of failing on the value type.
    /// </summary>
    [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
    public class RewardRankingItem : GalaSoft.MvvmLight.ObservableObject
    {

        #region Member_Field

        private int _Ranking;

        private int _Score;

        /// <summary>
        /// Nested object read from the "user" key; it stays null when that key is missing or null,
        /// so code reading User.Nickname has to allow for a null User.
        /// </summary>
        private UserVo _User;

        #endregion

        #region Member_Functions

        /// <returns>"Ranking", "int32", null /data/ "排名"</returns>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, PropertyName = "ranking")]
        public int Ranking
        {
            get
            {
				return this._Ranking;
            }
            set {
				this.Set(ref this._Ranking, value, "Ranking");
            }
        }
        /// <returns>"Score", "int32", null /data/ "学生云奖学金数量"</returns>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, PropertyName = "score")]
        public int Score
        {
            get
            {
				return this._Score;
            }
            set {
				this.Set(ref this._Score, value, "Score");
            }
        }
        /// <returns>"User", "Json.User", null /data/ "User对象"</returns>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, PropertyName = "user")]
        public UserVo User
        {
            get
            {
				return this._User;
            }
            set {
				this.Set(ref this._User, value, "User");
            }
        }

        #endregion

    }

}







namespace Tutor.Foundation.Json
{

    /// <summary>
    /// Wraps a reward ranking list together with a long id. The list keeps the order of the JSON
    /// array exactly; nothing in this class sorts it by Ranking or checks that the places are
    /// unique or continuous.
    /// </summary>
    [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
    public class RewardRankVo : GalaSoft.MvvmLight.ObservableObject
    {

        #region Member_Field

        private long _Id;

        private System.Collections.Generic.List<RewardRankingItem> _RewardRankingItems;

        #endregion

        #region Member_Functions

        /// <summary>
        /// 教师教室ID
        /// </summary>
        /// <returns>"Id", "long", null /data/ "教师教室ID"</returns>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, PropertyName = "id")]
        public long Id
        {
            get
            {
				return this._Id;
            }
            set {
				this.Set(ref this._Id, value, "Id");
            }
        }
        /// <returns>"RewardRankingItems", "array", Json.RewardRankingItem /data/ "云奖学金排名列表"</returns>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, PropertyName = "rewardRankingItems")]
        public System.Collections.Generic.List<RewardRankingItem> RewardRankingItems
        {
            get
            {
				return this._RewardRankingItems;
            }
            set {
				// Assigning a new list raises PropertyChanged; adding to or removing from the
				// existing List<T> raises nothing, since List<T> itself sends no change notices,
				// so a view refreshes only when the whole list is replaced.
				this.Set(ref this._RewardRankingItems, value, "RewardRankingItems");
            }
        }

        #endregion

    }

}







namespace Tutor.Foundation.Json
{

    /// <summary>
    /// One student's result on a speaking card episode: the card and episode ids, the user id, a
    /// raw score, a second score, a rank level, display text and a star count. Score and
    /// RewardScore are doubles stored exactly as parsed, with no rounding and no range check.
    /// </summary>
    [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
    public class SpeakingScoreVo : GalaSoft.MvvmLight.ObservableObject
    {

        #region Member_Field

        private long _SpeakingCardId;

        private int _EpisodeId;

        private int _UserId;

        private double _Score;

        private double _RewardScore;

        /// <summary>
        /// Enum field; the JSON carries the level as an integer, which the serializer maps onto
        /// SpeakingRankLevel by its numeric value, since no converter is attached to this property.
        /// </summary>
        private SpeakingRankLevel _RankLevel;

        private string _ShowText;

        /// <summary>
        /// Whole-number star count taken as sent; no lower or upper bound is enforced here, so any
        /// int from the JSON is kept.
        /// </summary>
        private int _StarCount;

        #endregion

        #region Member_Functions

        /// <returns>"SpeakingCardId", "int64", SpeakingCardIdentity /data/ "口语卡片唯一标识"</returns>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, PropertyName = "speakingCardId")]
        public long SpeakingCardId
        {
            get
            {
				return this._SpeakingCardId;
            }
            set {
				this.Set(ref this._SpeakingCardId, value, "SpeakingCardId");
            }
        }
        /// <returns>"EpisodeId", "int32", SpeakingCardIdentit /data/ "口语分集唯一标识"</returns>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, PropertyName = "episodeId")]
        public int EpisodeId
        {
            get
            {
				return this._EpisodeId;
            }
            set {
				this.Set(ref this._EpisodeId, value, "EpisodeId");
            }
        }
        /// <returns>"UserId", "int32", null /data/ "用户Id"</returns>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, PropertyName = "userId")]
        public int UserId
        {
            get
            {
				return this._UserId;
            }
            set {
				this.Set(ref this._UserId, value, "UserId");
            }
        }
        /// <summary>
        /// 成绩
        /// </summary>
        /// <returns>"Score", "double", null /data/ "成绩"</returns>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, PropertyName = "score")]
        public double Score
        {
            get
            {
				return this._Score;
            }
            set {
				this.Set(ref this._Score, value, "Score");
            }
        }
        /// <summary>
        /// 折扣后成绩
        /// </summary>
        /// <returns>"RewardScore", "double", null /data/ "折扣后成绩"</returns>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, PropertyName = "rewardScore")]
        public double RewardScore
        {
            get
            {
				return this._RewardScore;
            }
            set {
				this.Set(ref this._RewardScore, value, "RewardScore");
            }
        }
        /// <returns>"RankLevel", "int32", null /data/ "得分排行榜项"</returns>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, PropertyName = "rankLevel")]
        public SpeakingRankLevel RankLevel
        {
            get
            {
				return this._RankLevel;
            }
            set {
				this.Set(ref this._RankLevel, value, "RankLevel");
            }
        }
        /// <returns>"ShowText", "string", null /data/ "显示文字"</returns>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, PropertyName = "showText")]
        public string ShowText
        {
            get
            {
				return this._ShowText;
            }
            set {
				this.Set(ref this._ShowText, value, "ShowText");
            }
        }
        /// <returns>"StarCount", "int32", null /data/ "星级"</returns>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, PropertyName = "starCount")]
        public int StarCount
        {
            get
            {
				return this._StarCount;
            }
            set {
				this.Set(ref this._StarCount, value, "StarCount");
            }
        }

        #endregion

    }

}







namespace Tutor.Foundation.Json
{

    /// <summary>
    /// Team star ranking for one card: the leading team entries, one further entry of the same
    /// type, a score rank id and the number of users who submitted. Each JSON occurrence is parsed
    /// into its own instance, so an entry that appears both in LeadingItems and as MyItem becomes
    /// two separate objects, and changing one does not change the other.
    /// </summary>
    [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
    public class TeamAvgStarRankVo : GalaSoft.MvvmLight.ObservableObject
    {

        #region Member_Field

        private int _CardId;

        private System.Collections.Generic.List<TeamAvgStarRankItemVo> _LeadingItems;

        /// <summary>
        /// Separate from LeadingItems and null when "myItem" is missing or null, so readers of its
        /// members have to allow for null.
        /// </summary>
        private TeamAvgStarRankItemVo _MyItem;

        private int _ScoreRankId;

        /// <summary>
        /// A count sent by the server alongside the lists; it is not derived from
        /// LeadingItems.Count and nothing here keeps the two in step.
        /// </summary>
        private int _SubmittedUserCount;

        #endregion

        #region Member_Functions

        /// <returns>"CardId", "int32", null /data/ "卡片id"</returns>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, PropertyName = "cardId")]
        public int CardId
        {
            get
            {
				return this._CardId;
            }
            set {
				this.Set(ref this._CardId, value, "CardId");
            }
        }
        /// <returns>"LeadingItems", "array", TeamAvgStarRankItem /data/ "领先的项"</returns>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, PropertyName = "leadingItems")]
        public System.Collections.Generic.List<TeamAvgStarRankItemVo> LeadingItems
        {
            get
            {
				return this._LeadingItems;
            }
            set {
				this.Set(ref this._LeadingItems, value, "LeadingItems");
            }
        }
        /// <returns>"MyItem", "TeamAvgStarRankItem", null /data/ "我的比赛"</returns>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, PropertyName = "myItem")]
        public TeamAvgStarRankItemVo MyItem
        {
            get
            {
				return this._MyItem;
            }
            set {
				this.Set(ref this._MyItem, value, "MyItem");
            }
        }
        /// <returns>"ScoreRankId", "int32", null /data/ "评分排名Id"</returns>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, PropertyName = "scoreRankId")]
        public int ScoreRankId
        {
            get
            {
				return this._ScoreRankId;
            }
            set {
				this.Set(ref this._ScoreRankId, value, "ScoreRankId");
            }
        }
        /// <returns>"SubmittedUserCount", "int32", null /data/ "提交的用户计数"</returns>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, PropertyName = "submittedUserCount")]
        public int SubmittedUserCount
        {
            get
            {
				return this._SubmittedUserCount;
            }
            set {
				this.Set(ref this._SubmittedUserCount, value, "SubmittedUserCount");
            }
        }

        #endregion

    }

}







namespace Tutor.Foundation.Json
{

    /// <summary>
    /// A team's entry in the average-star ranking, adding a delta score, an average star count and
    /// a score to the members it inherits from TeamRankBase. DeltaScore holds a whole number while
    /// AvgStarCount and Score are doubles, so only the latter two keep fractional values.
    /// </summary>
    [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
    public class TeamAvgStarRankItemVo : TeamRankBase
    {

        #region Member_Field

        private int _DeltaScore;

        private double _AvgStarCount;

        private double _Score;

        #endregion

        #region Member_Functions

        /// <returns>"DeltaScore", "int32", null /data/ "delta分数"</returns>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, PropertyName = "deltaScore")]
        public int DeltaScore
        {
            get
            {
				return this._DeltaScore;
            }
            set {
				this.Set(ref this._DeltaScore, value, "DeltaScore");
            }
        }
        /// <returns>"AvgStarCount", "double", null /data/ "平均星数"</returns>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, PropertyName = "avgStarCount")]
        public double AvgStarCount
        {
            get
            {
				return this._AvgStarCount;
            }
            set {
				this.Set(ref this._AvgStarCount, value, "AvgStarCount");
            }
        }
        /// <returns>"Score", "double", null /data/ "分数"</returns>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, PropertyName = "score")]
        public double Score
        {
            get
            {
				return this._Score;
            }
            set {
				this.Set(ref this._Score, value, "Score");
            }
        }

        #endregion

    }

}







namespace Tutor.Foundation.Json
{

    /// <summary>
    /// Class-wide statistics for one speaking card episode: per-student rank levels and per-student
    /// scores, both keyed by user id, plus a reading time value. JSON object keys are always
    /// strings, so Newtonsoft parses each key into the int dictionary key; for example
    /// {"studentRankLevelMap":{"12":3}} gives StudentRankLevelMap[12] == 3.
    /// </summary>
    [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
    public class SpeakingStatisticsVo : GalaSoft.MvvmLight.ObservableObject
    {

        #region Member_Field

        private int _SpeakingCardId;

        private int _EpisodeId;

        /// <summary>
        /// A key that cannot be parsed as an int makes deserialization of the whole object fail; a
        /// missing or null map leaves this field null, not empty.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, int> _StudentRankLevelMap;

        /// <summary>
        /// Scores keyed by the same kind of user id as the rank-level map; the two maps are parsed
        /// independently, and nothing here keeps their key sets equal.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, double> _StudentScoreMap;

        private long _StartCardReadingTime;

        #endregion

        #region Member_Functions

        /// <returns>"SpeakingCardId", "int32", null /data/ "口语卡片Id"</returns>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, PropertyName = "speakingCardId")]
        public int SpeakingCardId
        {
            get
            {
				return this._SpeakingCardId;
            }
            set {
				this.Set(ref this._SpeakingCardId, value, "SpeakingCardId");
            }
        }
        /// <returns>"EpisodeId", "int32", null /data/ "口语卡片分集Id"</returns>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, PropertyName = "episodeId")]
        public int EpisodeId
        {
            get
            {
				return this._EpisodeId;
            }
            set {
				this.Set(ref this._EpisodeId, value, "EpisodeId");
            }
        }
        /// <summary>
        /// 多个学生排行榜。用户Id=>Rank
        /// </summary>
        /// <returns>"StudentRankLevelMap", "int32", map /data/ "学生排行图"</returns>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, PropertyName = "studentRankLevelMap")]
        public System.Collections.Generic.Dictionary<int, int> StudentRankLevelMap
        {
            get
            {
				return this._StudentRankLevelMap;
            }
            set {
				this.Set(ref this._StudentRankLevelMap, value, "StudentRankLevelMap");
            }
        }
        /// <summary>
        /// 多个学生成绩排行图
        /// </summary>
        /// <returns>"StudentScoreMap", "double", map /data/ "学生评分图"</returns>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, PropertyName = "studentScoremap")]
        public System.Collections.Generic.Dictionary<int, double> StudentScoreMap
        {
            get
            {
				return this._StudentScoreMap;
            }
            set {
				this.Set(ref this._StudentScoreMap, value, "StudentScoreMap");
            }
        }
        /// <summary>
        /// 卡片总时间
        /// </summary>
        /// <returns>"StartCardReadingTime", "int64", null /data/ "开始卡片阅读时间"</returns>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, PropertyName = "startCardReadingTime")]
        public long StartCardReadingTime
        {
            get
            {
				return this._StartCardReadingTime;
            }
            set {
				this.Set(ref this._StartCardReadingTime, value, "StartCardReadingTime");
            }
        }

        #endregion

    }

}







namespace Tutor.Foundation.Json
{

    /// <summary>
    /// Renewal prompt text and the link paired with it, both plain strings stored exactly as
    /// received; null values are left out when the object is written back to JSON.
    /// </summary>
    [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
    public class UserRenewTipVo : GalaSoft.MvvmLight.ObservableObject
    {

        #region Member_Field

        private string _RenewTip;

        private string _RenewLink;

        #endregion

        #region Member_Functions

        /// <returns>"RenewTip", "string", null /data/ "续费提示"</returns>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, PropertyName = "renewTip")]
        public string RenewTip
        {
            get
            {
				return this._RenewTip;
            }
            set {
				this.Set(ref this._RenewTip, value, "RenewTip");
            }
        }
        /// <returns>"RenewLink", "string", null /data/ "续费链接"</returns>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, PropertyName = "renewLink")]
        public string RenewLink
        {
            get
            {
				return this._RenewLink;
            }
            set {
				this.Set(ref this._RenewLink, value, "RenewLink");
            }
        }

        #endregion

    }

}
