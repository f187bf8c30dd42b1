/*
 * Records one student's answer to a vote card, parsed from JSON: which card and episode, which
 * student, the correct option, the chosen option and whether the answer was right. Published sits
 * beside these but carries no JsonProperty, so only code sets it.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// 学生的投票答案
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class BallotCardAnswerVo : ObservableObject
    {
        private int _ballotCardId;
        private int _episodeId;
        private int _studentId;
        private int _correctOptionIndex;
        private int _answeredOptionIndex;
        private bool _corrected;
        private bool _published;

        /// <summary>
        /// 卡片ID
        /// </summary>
        [JsonProperty(PropertyName = "ballotCardId", NullValueHandling = NullValueHandling.Ignore)]
        public int BallotCardId
        {
            get { return _ballotCardId; }
            set { Set(() => BallotCardId, ref _ballotCardId, value); }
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
        /// 学生ID
        /// </summary>
        [JsonProperty(PropertyName = "studentId", NullValueHandling = NullValueHandling.Ignore)]
        public int StudentId
        {
            get { return _studentId; }
            set { Set(() => StudentId, ref _studentId, value); }
        }

        /// <summary>
        /// 正确选项序号
        /// </summary>
        [JsonProperty(PropertyName = "correctOptionIndex", NullValueHandling = NullValueHandling.Ignore)]
        public int CorrectOptionIndex
        {
            get { return _correctOptionIndex; }
            set { Set(() => CorrectOptionIndex, ref _correctOptionIndex, value); }
        }

        /// <summary>
        /// 已回答选项序号
        /// </summary>
        [JsonProperty(PropertyName = "answeredOptionIndex", NullValueHandling = NullValueHandling.Ignore)]
        public int AnsweredOptionIndex
        {
            get { return _answeredOptionIndex; }
            // An absent or null answeredOptionIndex leaves 0, which this class cannot tell apart
            // from a real answer at index 0.
            set { Set(() => AnsweredOptionIndex, ref _answeredOptionIndex, value); }
        }

        /// <summary>
        /// 作答是否正确
        /// </summary>
        [JsonProperty(PropertyName = "corrected", NullValueHandling = NullValueHandling.Ignore)]
        public bool Corrected
        {
            get { return _corrected; }
            // Taken from the server as given; this class never compares AnsweredOptionIndex with
            // CorrectOptionIndex, so Corrected agrees with the two indices only if the server's
            // values do.
            set { Set(() => Corrected, ref _corrected, value); }
        }

        /// <summary>
        /// 是否已经公布答案
        /// </summary>
        public bool Published
        {
            // Under opt-in serialization a property without JsonProperty is skipped, so Published
            // is never filled from JSON, stays false after parsing and is left out when the object
            // is serialized.
            get { return _published; }
            set { Set(() => Published, ref _published, value); }
        }
    }
}
