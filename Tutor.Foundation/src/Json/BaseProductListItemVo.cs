/*
 * Holds one lesson entry in the student's list as read from JSON. It carries ids, titles and
 * description text, teachers and subject, the overall start and end times, whether the lesson is
 * finished or unread, and the next episode and agenda. Both times pass through
 * MillisecondEpochLocalTimeConverter; every other field is mapped directly.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// Opt-in mode maps only JsonProperty members. A JSON null or a missing key leaves value-type
    /// fields at their defaults: false, 0, DateTime.MinValue or the enum's 0 value.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class BaseProductListItemVo
    {
        [JsonProperty(PropertyName = "agendaCount", NullValueHandling = NullValueHandling.Ignore)]
        public int AgendaCount { get; set; }

        /// <summary>
        /// Category and LessonSaleType are enums with no converter attribute here, so the
        /// serializer settings decide how their JSON values are read.
        /// </summary>
        [JsonProperty(PropertyName = "category", NullValueHandling = NullValueHandling.Ignore)]
        public EpisodeCategory Category { get; set; }

        /// <summary>
        /// 下一节课的安排，comingEpisode中的agendaCount和agendaId可能会有不同，
        /// 而comingAgenda是下节课的sellingAgenda
        /// </summary>
        [JsonProperty(PropertyName = "comingAgenda", NullValueHandling = NullValueHandling.Ignore)]
        public ComingAgendaVo ComingAgenda { get; set; }

        /// <summary>
        /// 下一节课，为null表示没有下节课了
        /// </summary>
        [JsonProperty(PropertyName = "comingEpisode", NullValueHandling = NullValueHandling.Ignore)]
        public SimpleEpisodeVo SimpleEpisode { get; set; }

        /// <summary>
        /// 学生看到的课程合并后的最后一个时间点（真实开始上课的时间点）
        /// </summary>
        [JsonProperty(PropertyName = "endTime", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(MillisecondEpochLocalTimeConverter))]
        public DateTime EndTime { get; set; }

        /// <summary>
        /// EpisodeCountDesc, Subname, SubTitle, TeacherAndTimeDesc and TedLabel are text taken as
        /// sent; this class builds none of them from the other fields.
        /// </summary>
        [JsonProperty(PropertyName = "episodeCountDesc", NullValueHandling = NullValueHandling.Ignore)]
        public string EpisodeCountDesc { get; set; }

        [JsonProperty(PropertyName = "finished", NullValueHandling = NullValueHandling.Ignore)]
        public bool Finished { get; set; }

        [JsonProperty(PropertyName = "id", NullValueHandling = NullValueHandling.Ignore)]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "lessonId", NullValueHandling = NullValueHandling.Ignore)]
        public int LessonId { get; set; }

        /// <summary>
        /// 学生看到的课程合并后的开始时间（最早上传视频的时间）
        /// </summary>
        [JsonProperty(PropertyName = "startTime", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(MillisecondEpochLocalTimeConverter))]
        public DateTime StartTime { get; set; }

        /// <summary>
        /// 科目，area为课程名称
        /// </summary>
        [JsonProperty(PropertyName = "subject", NullValueHandling = NullValueHandling.Ignore)]
        public SubjectVo Subject { get; set; }

        [JsonProperty(PropertyName = "subname", NullValueHandling = NullValueHandling.Ignore)]
        public string Subname { get; set; }

        [JsonProperty(PropertyName = "subtitle", NullValueHandling = NullValueHandling.Ignore)]
        public string SubTitle { get; set; }

        [JsonProperty(PropertyName = "teacherAndTimeDesc", NullValueHandling = NullValueHandling.Ignore)]
        public string TeacherAndTimeDesc { get; set; }

        /// <summary>
        /// Teachers is null, not empty, when the JSON omits the list.
        /// </summary>
        [JsonProperty(PropertyName = "teachers", NullValueHandling = NullValueHandling.Ignore)]
        public List<TeacherVo> Teachers { get; set; }

        [JsonProperty(PropertyName = "title", NullValueHandling = NullValueHandling.Ignore)]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "unread", NullValueHandling = NullValueHandling.Ignore)]
        public bool Unread { get; set; }

        /// <summary>
        /// Phase is kept as a plain string, not an enum.
        /// </summary>
        [JsonProperty(PropertyName = "phase", NullValueHandling = NullValueHandling.Ignore)]
        public string Phase { get; set; }

        [JsonProperty(PropertyName = "tedLabel", NullValueHandling = NullValueHandling.Ignore)]
        public string TedLabel { get; set; }

        [JsonProperty(PropertyName = "lessonSaleType", NullValueHandling = NullValueHandling.Ignore)]
        public LessonSaleType LessonSaleType { get; set; }
    }
}
