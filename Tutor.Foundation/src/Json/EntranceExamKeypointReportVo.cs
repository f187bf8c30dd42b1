/*
 * Reports one knowledge point from an entrance test, parsed from JSON: its ID, name, number of
 * questions and number answered correctly. Score is computed on each read as CorrectQuestionCount
 * divided by QuestionCount as a double, so 3 of 4 gives 0.75, and it is exactly 1 when
 * QuestionCount is 0, which avoids dividing by zero. Having no JsonProperty, Score is never read
 * from or written to JSON under opt-in serialization.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// 测评知识点报告
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class EntranceExamKeypointReportVo : ObservableObject
    {
        private int _id;
        private string _name;
        private int _questionCount;
        private int _correctQuestionCount;

        /// <summary>
        /// 知识点ID
        /// </summary>
        [JsonProperty(PropertyName = "id", NullValueHandling = NullValueHandling.Ignore)]
        public int Id
        {
            get { return _id; }
            set { Set(() => Id, ref _id, value); }
        }

        /// <summary>
        /// 知识点名称
        /// </summary>
        [JsonProperty(PropertyName = "name", NullValueHandling = NullValueHandling.Ignore)]
        public string Name
        {
            get { return _name; }
            set { Set(() => Name, ref _name, value); }
        }

        /// <summary>
        /// 题目数量
        /// </summary>
        [JsonProperty(PropertyName = "questionCount", NullValueHandling = NullValueHandling.Ignore)]
        public int QuestionCount
        {
            get { return _questionCount; }
            // Nothing keeps CorrectQuestionCount at or below this count, so Score exceeds 1 if the
            // JSON holds more correct answers than questions.
            set { Set(() => QuestionCount, ref _questionCount, value); }
        }

        /// <summary>
        /// 回答正确的题目数量
        /// </summary>
        [JsonProperty(PropertyName = "correctQuestionCount", NullValueHandling = NullValueHandling.Ignore)]
        public int CorrectQuestionCount
        {
            get { return _correctQuestionCount; }
            set { Set(() => CorrectQuestionCount, ref _correctQuestionCount, value); }
        }

        /// <summary>
        /// 得分
        /// </summary>
        public double Score => QuestionCount == 0 ? 1 : (double)CorrectQuestionCount / QuestionCount;
    }
}
