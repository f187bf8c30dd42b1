/*
 * Observable model of the answers to one live quiz: LiveQuizAnswersInfo names the page and the
 * quiz, lists one LiveQuizAnswer per question and carries a ShowStatistics flag. Only members
 * marked JsonProperty are serialized, and Id and EpisodeId stay local.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Xml.Serialization;
using GalaSoft.MvvmLight;
using Tutor.Foundation.Interface;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class LiveQuizAnswersInfo : ObservableObject, IHasId
    {
        private int _id;
        [XmlIgnore]
        [JsonIgnore]
        public int Id
        {
            get => _id;
            set => Set(ref _id, value);
        }

        /// <summary>
        /// EpisodeId, like Id, is excluded from JSON and XML, so a deserialized object leaves it at
        /// 0.
        /// </summary>
        private int _episodeId;
        [XmlIgnore]
        [JsonIgnore]
        public int EpisodeId
        {
            get => _episodeId;
            set => Set(ref _episodeId, value);
        }

        private int _pageId;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "PageId")]
        public int PageId
        {
            get => _pageId;
            set => Set(ref _pageId, value);
        }

        private long _liveQuizId;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "LiveQuizId")]
        public long LiveQuizId
        {
            get => _liveQuizId;
            set => Set(ref _liveQuizId, value);
        }

        /// <summary>
        /// A null list is omitted, while an empty list is written as [].
        /// </summary>
        private List<LiveQuizAnswer> _answers;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "Answers")]
        public List<LiveQuizAnswer> Answers
        {
            get => _answers;
            set => Set(ref _answers, value);
        }

        private bool _showStatistics;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "ShowStatistics")]
        public bool ShowStatistics
        {
            get => _showStatistics;
            set => Set(ref _showStatistics, value);
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class LiveQuizAnswer : ObservableObject, IHasId
    {
        private int _id;

        /// <summary>
        /// On the wire this Id is the question's id: it reads and writes the JSON key "QuestionId",
        /// unlike the outer Id, which is not serialized at all.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "QuestionId")]
        public int Id
        {
            get => _id;
            set => Set(ref _id, value);
        }

        private AnswerType _type;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "Type")]
        public AnswerType Type
        {
            get => _type;
            set => Set(ref _type, value);
        }

        private string _answer;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "Answer")]
        public string Answer
        {
            get => _answer;
            set => Set(ref _answer, value);
        }

        private int _questionIndex;

        /// <summary>
        /// Value types such as QuestionIndex and PageId are always written, 0 included, since
        /// Ignore only drops nulls.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "QuestionIndex")]

        public int QuestionIndex
        {
            get => _questionIndex;
            set => Set(ref _questionIndex, value);
        }
    }
}
