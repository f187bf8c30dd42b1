/*
 * Holds one chapter of a jam report: its name, question count, preset and real score, and the
 * answer reports for its questions. DisplayRealScore sums the scores of those reports once and
 * keeps the sum. It then shows the larger of that sum and RealScore as short text.
 */
using Newtonsoft.Json;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class JamChapterVo
    {
        /// <summary>
        /// 章节名称
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "no way!")]
        [JsonProperty(PropertyName = "name", NullValueHandling = NullValueHandling.Ignore)]
        public string Name { get; set; }

        /// <summary>
        /// 当前章节每小节的作答情况report
        /// </summary>
        [JsonProperty(PropertyName = "answerReports", NullValueHandling = NullValueHandling.Ignore)]
        public JamAnswerReportVo[] AnswerReports { get; set; }

        /// <summary>
        /// 本章节题目数
        /// </summary>
        [JsonProperty(PropertyName = "questionCount", NullValueHandling = NullValueHandling.Ignore)]
        public int QuestionCount { get; set; }

        /// <summary>
        /// 预设项目得分
        /// </summary>
        [JsonProperty(PropertyName = "presetScore", NullValueHandling = NullValueHandling.Ignore)]
        public float PresetScore { get; set; }

        /// <summary>
        /// 真实得分
        /// </summary>
        [JsonProperty(PropertyName = "realScore", NullValueHandling = NullValueHandling.Ignore)]
        public float RealScore { get; set; }

        /// <summary>
        /// The value -1 means the sum of report scores has not been computed yet. Any value of zero
        /// or more is the cached sum, reused by every later read. It has no JsonProperty, so it is
        /// never serialized.
        /// </summary>
        private float _calculatedRealScore = -1.0f;
        
        public string DisplayRealScore
        {
            get
            {
                if(_calculatedRealScore < 0)
                {
                    var score = 0.0f;
                    // A null report array counts as a sum of 0.
                    if (AnswerReports != null)
                    {
                        foreach (var report in AnswerReports)
                        {
                            score += report.Score;
                        }
                    }
                    // A negative total is clamped to 0, so the cache never stays below zero and is
                    // never recomputed.
                    _calculatedRealScore = score > 0 ? score : 0;
                }

                // It sums the raw Score of each report, not its DisplayScore. Example: reports
                // scoring 3 and 4.5 give 7.5, so with RealScore 6 the text is "7.5" and with
                // RealScore 9 it is "9".
                return _calculatedRealScore >= RealScore ? RegulatedFloatValue(_calculatedRealScore) : RegulatedFloatValue(RealScore);
            }
        }

        /// <summary>
        /// Formats with one decimal place and drops a trailing ".0": 12f gives "12", and 8.46f
        /// gives "8.5".
        /// </summary>
        private string RegulatedFloatValue(float v)
        {
            var test = v.ToString("F1");
            if (test.EndsWith(".0")) return test.Substring(0, test.Length - 2);
            return test;
        }
    }
}
