/*
 * Holds one student's homework for an episode: ids, links to the exercise, report and analysis,
 * status, scores and type. AgendaLabelVo carries it as StudentHomework. Nulls are ignored on
 * reading, so absent numbers read as zero and absent links as null.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class StudentHomework
    {
        [JsonProperty(PropertyName = "episodeId", NullValueHandling = NullValueHandling.Ignore)]
        public int EpisodeId { get; set; }

        [JsonProperty(PropertyName = "homeworkId", NullValueHandling = NullValueHandling.Ignore)]
        public int HomeworkId { get; set; }

        [JsonProperty(PropertyName = "studentId", NullValueHandling = NullValueHandling.Ignore)]
        public int StudentId { get; set; }

        /// <summary>
        /// ExerciseId is a long while the other ids are ints, so it can hold values beyond the int
        /// range.
        /// </summary>
        [JsonProperty(PropertyName = "exerciseId", NullValueHandling = NullValueHandling.Ignore)]
        public long ExerciseId { get; set; }

        [JsonProperty(PropertyName = "exerciseUrl", NullValueHandling = NullValueHandling.Ignore)]
        public string ExerciseUrl { get; set; }

        [JsonProperty(PropertyName = "reportUrl", NullValueHandling = NullValueHandling.Ignore)]
        public string ReportUrl { get; set; }

        [JsonProperty(PropertyName = "analysisUrl", NullValueHandling = NullValueHandling.Ignore)]
        public string AnalysisUrl { get; set; }

        /// <summary>
        /// The initializer makes None the status when the key is absent or null, because the
        /// ignored null does not overwrite it. Any non-null status from the JSON replaces it.
        /// </summary>
        [JsonProperty(PropertyName = "status", NullValueHandling = NullValueHandling.Ignore)]
        public HomeworkStatus Status { get; set; } = HomeworkStatus.None;

        /// <summary>
        /// CorrectRatio and Score are separate doubles read as sent; nothing here derives either
        /// one from QuestionCount or from the other.
        /// </summary>
        [JsonProperty(PropertyName = "correctRatio", NullValueHandling = NullValueHandling.Ignore)]
        public double CorrectRatio { get; set; }

        [JsonProperty(PropertyName = "questionCount", NullValueHandling = NullValueHandling.Ignore)]
        public int QuestionCount { get; set; }

        [JsonProperty(PropertyName = "score", NullValueHandling = NullValueHandling.Ignore)]
        public double Score { get; set; }

        [JsonProperty(PropertyName = "title", NullValueHandling = NullValueHandling.Ignore)]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "type", NullValueHandling = NullValueHandling.Ignore)]
        public HomeworkType Type { get; set; }
    }

}
