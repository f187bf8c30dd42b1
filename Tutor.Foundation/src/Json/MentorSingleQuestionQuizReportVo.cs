/*
 * The mentor-side report for one question, splitting results into one
 * TeamSingleQuestionQuizReportVo per team alongside the question id, question type and start time.
 */
using Newtonsoft.Json;
using GalaSoft.MvvmLight;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class MentorSingleQuestionQuizReportVo: ObservableObject
    {
        private int _questionId;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "questionId")]
        public int QuestionId
        {
            get { return _questionId; }
            set { Set(ref _questionId , value , "QuestionId" ); }
        }
        /// <summary>
        /// Newtonsoft.Json reads an enum from either a member name as a string or an integer. A
        /// string that names no member fails deserialization, while an undefined integer is kept as
        /// is.
        /// </summary>
        private QuestionType _questionType;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "questionType")]
        public QuestionType QuestionType
        {
            get { return _questionType; }
            set { Set(ref _questionType , value , "QuestionType" ); }
        }
        private long _startTime;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "startTime")]
        public long StartTime
        {
            get { return _startTime; }
            set { Set(ref _startTime , value , "StartTime" ); }
        }
        /// <summary>
        /// Null, not an empty array, when the key is absent or null.
        /// </summary>
        private TeamSingleQuestionQuizReportVo[] _teamReports;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "teamReports")]
        public TeamSingleQuestionQuizReportVo[] TeamReports
        {
            get { return _teamReports; }
            set { Set(ref _teamReports , value , "TeamReports" ); }
        }
    }
}
