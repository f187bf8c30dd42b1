/*
 * Records how one question in a chapter was answered: ids, position, a JamAnswerStatus, the score
 * earned and the full mark. The Display properties turn these into the score pair, the 1-based
 * number and the answered flag that the view shows. OptIn keeps these properties out of the JSON.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class JamAnswerReportVo : ObservableObject
    {
        private int _questionId;
        private int _questionIndex;
        private string _name;
        private int _ordinal;
        /// <summary>
        /// Drives all four computed properties below. Setting it raises a notice for Status only,
        /// not for those properties.
        /// </summary>
        private JamAnswerStatus _status;
        private float _score;
        private float _fullMark;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "questionId")]
        public int QuestionId
        {
            get { return _questionId; }
            set { Set(ref _questionId, value, "QuestionId"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "questionIndex")]
        public int QuestionIndex
        {
            get { return _questionIndex; }
            set { Set(ref _questionIndex, value, "QuestionIndex"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "name")]
        public string Name
        {
            get { return _name; }
            set { Set(ref _name, value, "Name"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "ordinal")]
        public int Ordinal
        {
            get { return _ordinal; }
            set { Set(ref _ordinal, value, "Ordinal"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "status")]
        public JamAnswerStatus Status
        {
            get { return _status; }
            set { Set(ref _status, value, "Status"); }
        }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "score")]
        public float Score
        {
            get { return _score; }
            set { Set(ref _score, value, "Score"); }
        }
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "fullMark")]
        public float FullMark
        {
            get { return _fullMark; }
            set { Set(ref _fullMark, value, "FullMark"); }
        }

        public float DisplayScore
        {
            get
            {
                // Wrong and Correct show as 0 or 1 point whatever Score holds. Partial,
                // GiantAnswered and every other status show the Score from the JSON.
                switch (Status)
                {
                    case JamAnswerStatus.Wrong:
                        return 0f;

                    case JamAnswerStatus.Correct:
                        return 1f;

                    case JamAnswerStatus.Partial:
                    case JamAnswerStatus.GiantAnswered:
                        return Score;

                    default:
                        return Score;
                }
            }
        }

        public float DisplayFullMark
        {
            get
            {
                // Pairs with DisplayScore: a Correct answer reads 1/1 and a Wrong one 0/1, while a
                // Partial answer with Score 3 and FullMark 5 reads 3/5.
                switch (Status)
                {
                    case JamAnswerStatus.Wrong:
                    case JamAnswerStatus.Correct:
                        return 1f;

                    case JamAnswerStatus.Partial:
                    case JamAnswerStatus.GiantAnswered:
                        return FullMark;

                    default:
                        return FullMark;
                }
            }
        }

        /// <summary>
        /// Ordinal counts from zero, so the first question, with Ordinal 0, is shown as 1.
        /// </summary>
        public int DisplayOrdinal
        {
            get { return Ordinal + 1; }
        }

        public bool IsAnswered
        {
            // Every status except NoAnswer and CannotAnswer counts as answered, including Wrong.
            get { return Status != JamAnswerStatus.NoAnswer && Status != JamAnswerStatus.CannotAnswer; }
        }
    }
}
