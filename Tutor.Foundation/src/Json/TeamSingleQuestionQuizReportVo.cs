/*
 * One team's answers to a question: the team's id and name, how many answered, and a count per
 * answer key.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using GalaSoft.MvvmLight;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class TeamSingleQuestionQuizReportVo: ObservableObject
    {
        /// <summary>
        /// AnswerCount is sent by the server, not summed from AnswerStats, so the two can differ.
        /// </summary>
        private int _answerCount;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "answerCount")]
        public int AnswerCount
        {
            get { return _answerCount; }
            set { Set(ref _answerCount , value , "AnswerCount" ); }
        }
        /// <summary>
        /// Read the same way as the other AnswerStats: {"2": 3} becomes key 2 with count 3 and a
        /// non-numeric key fails. Only assigning a new dictionary raises PropertyChanged.
        /// </summary>
        private Dictionary<int, int> _answerStats;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "answerStats")]
        public Dictionary<int, int> AnswerStats
        {
            get { return _answerStats; }
            set { Set(ref _answerStats , value , "AnswerStats" ); }
        }
        private int _teamId;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "teamId")]
        public int TeamId
        {
            get { return _teamId; }
            set { Set(ref _teamId , value , "TeamId" ); }
        }
        private string _teamName;
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "teamName")]
        public string TeamName
        {
            get { return _teamName; }
            set { Set(ref _teamName , value , "TeamName" ); }
        }
    }
}
