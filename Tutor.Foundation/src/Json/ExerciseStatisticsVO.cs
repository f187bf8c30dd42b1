/*
 * Describes the statistics for one exercise question and turns its raw JSON parts into typed data
 * after deserialization. The serializer fills the marked members, including answerStats and
 * correctAnswer as raw JObjects. AnswerStats and CorrectAnswer are unmarked, so they stay null
 * until ParseStatistics runs. ParseStatistics builds the count dictionary, has UserAnswerVO parse
 * the user's answer, and builds a ChoiceAnswerVO when the correct answer has the choice type.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Tutor.Foundation.json
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ExerciseStatisticsVO
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "questionId")]
        public int QuestionId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "answerCount")]
        public int AnswerCount { get; set; }
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "answerStats")]
        public JObject AnswerStatsRaw { get; set; }
        
        public Dictionary<int, int> AnswerStats { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "topNCorrect")]
        public IEnumerable<AnswerRankVO> TopNCorrect { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "userAnswerReport")]
        public UserAnswerReportVO UserAnswerReport { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "correctAnswer")]
        public JObject CorrectAnswerRaw{ get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "answerRank")]
        public AnswerRankVO AnswerRank { get; set; }
        
        public AnswerVO CorrectAnswer { get; set; }
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class UserAnswerReportVO
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "questionId")]
        public int QuestionId { get; set; }
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "correct")]
        public bool Correct { get; set; }
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "status")]
        public int Status { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "userAnswer")]
        public UserAnswerVO UserAnswer { get; set; }
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class AnswerRankVO
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id { get; set; }
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "name")]
        public string Name { get; set; }
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "rank")]
        public int Rank { get; set; }
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "elapsedTime")]
        public long ElapsedTime { get; set; }
    }
    
    public static class ExerciseStatisticsExt
    {
        /// <summary>
        /// Calling it on a null statistics object throws, because the first line dereferences it.
        /// Calling it again rebuilds AnswerStats from scratch.
        /// </summary>
        public static void ParseStatistics(this ExerciseStatisticsVO statistics)
        {
            if(statistics.AnswerStatsRaw != null)
            {
                statistics.AnswerStats = new Dictionary<int, int>();
                foreach(var answerStats in statistics.AnswerStatsRaw)
                {
                    // Both key and value go through int.Parse: {"0":12,"2":5} yields 0→12 and 2→5,
                    // while a key such as "A" or a value such as 1.5 throws FormatException.
                    statistics.AnswerStats[int.Parse(answerStats.Key)] = int.Parse(answerStats.Value.ToString());
                }
            }
            
            if(statistics.UserAnswerReport != null && statistics.UserAnswerReport.UserAnswer != null)
            {
                // Parsing the nested answer is left to UserAnswerVO.ParseAnswer; a null report or
                // null answer is skipped.
                statistics.UserAnswerReport.UserAnswer.ParseAnswer();
            }
            
            if(statistics.CorrectAnswerRaw != null)
            {
                // A missing "type" key makes the indexer return null, and ToString then throws; a
                // non-numeric type throws FormatException.
                int answerType = int.Parse(statistics.CorrectAnswerRaw["type"].ToString());
                // Only the choice code produces a typed answer. Any other type, for example 202,
                // leaves CorrectAnswer as it was, which is null on a fresh object.
                if(answerType == AnswerVO.ChoiceType)
                {
                    // ToString on a string token gives its bare text, so "B" in JSON becomes B; a
                    // missing "choice" key throws.
                    statistics.CorrectAnswer = new ChoiceAnswerVO
                    {
                        Type = answerType,
                        Choice = statistics.CorrectAnswerRaw["choice"].ToString()
                    };
                }
            }
        }
    }
}
