/*
 * Describes an in-class vote card: its ID, the episode it belongs to, how many options it offers
 * and which one is correct, all parsed from JSON. It uses the positional form of JsonObject, which
 * sets opt-in serialization just as the named form does in the other files.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// 投票卡片
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class BallotCardVo : ObservableObject
    {
        private int _id;
        private int _episodeId;
        private int _optionCount;
        private int _correctOptionIndex;

        /// <summary>
        /// 卡片ID
        /// </summary>
        [JsonProperty(PropertyName = "id", NullValueHandling = NullValueHandling.Ignore)]
        public int Id
        {
            get { return _id; }
            set { Set(() => Id, ref _id, value); }
        }

        /// <summary>
        /// 情境ID
        /// </summary>
        [JsonProperty(PropertyName = "episodeId", NullValueHandling = NullValueHandling.Ignore)]
        public int EpisodeId
        {
            get { return _episodeId; }
            set { Set(() => EpisodeId, ref _episodeId, value); }
        }

        /// <summary>
        /// 选项数
        /// </summary>
        [JsonProperty(PropertyName = "optionCount", NullValueHandling = NullValueHandling.Ignore)]
        public int OptionCount
        {
            get { return _optionCount; }
            set { Set(() => OptionCount, ref _optionCount, value); }
        }

        /// <summary>
        /// 正确选项序号
        /// </summary>
        [JsonProperty(PropertyName = "correctOptionIndex", NullValueHandling = NullValueHandling.Ignore)]
        public int CorrectOptionIndex
        {
            get { return _correctOptionIndex; }
            // No check ties this to OptionCount, and nothing here fixes whether indices start at 0
            // or 1; an absent field leaves 0.
            set { Set(() => CorrectOptionIndex, ref _correctOptionIndex, value); }
        }
    }
}
