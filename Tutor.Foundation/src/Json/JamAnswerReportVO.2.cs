/*
 * Describes how a student answered one question in a jam and turns the raw status and scores into
 * display values. Wrong and Correct answers collapse to 0 of 1 or 1 of 1, whatever the server's
 * numbers. All other statuses show the server's Score and FullMark.
 */
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class JamAnswerReportVo
    {
        [JsonProperty(PropertyName = "questionId", NullValueHandling = NullValueHandling.Ignore)]
        public int QuestionId { get; set; }

        [JsonProperty(PropertyName = "questionIndex", NullValueHandling = NullValueHandling.Ignore)]
        public int QuestionIndex { get; set; }

        [JsonProperty(PropertyName = "name", NullValueHandling = NullValueHandling.Ignore)]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "ordinal", NullValueHandling = NullValueHandling.Ignore)]
        public int Ordinal { get; set; }

        [JsonProperty(PropertyName = "status", NullValueHandling = NullValueHandling.Ignore)]
        public JamAnswerStatus Status { get; set; }

        [JsonProperty(PropertyName = "score", NullValueHandling = NullValueHandling.Ignore)]
        public float Score { get; set; }

        [JsonProperty(PropertyName = "fullMark", NullValueHandling = NullValueHandling.Ignore)]
        public float FullMark { get; set; }

        /// <summary>
        /// Wrong and Correct ignore Score and give 0 or 1. Partial, GiantAnswered and every other
        /// status pass Score through, so Partial with Score 2.5 shows 2.5.
        /// </summary>
        public float DisplayScore
        {
            get
            {
                switch (Status)
                {
                    case JamAnswerStatus.Wrong: return 0.0f;
                    case JamAnswerStatus.Correct: return 1.0f;
                    case JamAnswerStatus.Partial:
                    case JamAnswerStatus.GiantAnswered: return Score;
                    default: return Score;
                }
            }
        }

        /// <summary>
        /// Pairs with DisplayScore: Wrong and Correct are out of 1, and the others are out of
        /// FullMark. A Partial answer with Score 2.5 and FullMark 4 therefore reads 2.5 of 4.
        /// </summary>
        public float DisplayFullMark
        {
            get
            {
                switch (Status)
                {
                    case JamAnswerStatus.Wrong:
                    case JamAnswerStatus.Correct: return 1.0f;
                    case JamAnswerStatus.Partial:
                    case JamAnswerStatus.GiantAnswered: return FullMark;
                    default: return FullMark;
                }
            }
        }

        public int DisplayOrdinal => Ordinal + 1; // i.e. 1-based

        /// <summary>
        /// Only NoAnswer and CannotAnswer count as unanswered; every other status counts as
        /// answered, including Wrong.
        /// </summary>
        public bool IsAnswered => Status != JamAnswerStatus.NoAnswer && Status != JamAnswerStatus.CannotAnswer;
    }
}
