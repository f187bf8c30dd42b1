/*
 * Describes one chapter of a quiz report: its name, the answer reports for its questions, the
 * question count, and the preset and real scores. DisplayRealScore combines the per-answer scores
 * with the real score from the JSON into text for the view and drops a trailing .0.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class JamChapterVo : ObservableObject
    {
        private string _name;
        /// <summary>
        /// Filled from a JSON array. Assigning a new array raises PropertyChanged, but editing its
        /// elements in place does not.
        /// </summary>
        private JamAnswerReportVo[] _answerReports;
        private int _questionCount;
        private float _presetScore;
        private float _realScore;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "name")]
        public string Name
        {
            get { return _name; }
            set { Set(ref _name, value, "Name"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "answerReports")]
        public JamAnswerReportVo[] AnswerReports
        {
            get { return _answerReports; }
            set { Set(ref _answerReports, value, "AnswerReports"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "questionCount")]
        public int QuestionCount
        {
            get { return _questionCount; }
            set { Set(ref _questionCount, value, "QuestionCount"); }
        }
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "presetScore")]
        public float PresetScore
        {
            get { return _presetScore; }
            set { Set(ref _presetScore, value, "PresetScore"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "realScore")]
        public float RealScore
        {
            get { return _realScore; }
            set { Set(ref _realScore, value, "RealScore"); }
        }

        /// <summary>
        /// -1 means the sum has not been computed yet. A computed sum is clamped to 0 or more, so a
        /// negative value can only mean unset.
        /// </summary>
        private float _calculatedRealScore = -1;
        public string DisplayRealScore
        {
            get
            {
                // The sum of Score over AnswerReports is taken on the first read and kept for
                // every later read. It adds the raw Score, not DisplayScore.
                if (_calculatedRealScore < 0)
                {
                    var score = 0f;
                    foreach (var answer in AnswerReports ?? new JamAnswerReportVo[0])
                        score += answer.Score;
                    _calculatedRealScore = score > 0 ? score : 0;
                }

                // Shows the larger of the summed scores and RealScore. Sums of 2.5 and 1.5 give 4,
                // so with a RealScore of 3.5 the text is 4, and with a RealScore of 4.5 it is 4.5.
                if (_calculatedRealScore >= RealScore)
                    return RegulatedFloatValue(_calculatedRealScore);

                return RegulatedFloatValue(RealScore);
            }
        }

        private string RegulatedFloatValue(float v)
        {
            // F1 keeps one decimal. 7 becomes 7.0, which is cut to 7, while 7.5 stays 7.5.
            var val = v.ToString("F1");
            if (val.EndsWith(".0"))
                return val.Substring(0, val.Length - 2);
            return val;
        }
    }
}
