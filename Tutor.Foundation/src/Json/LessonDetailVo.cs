/*
 * Describes a lesson's detail page, extending IdNameVo so the id and name from the same JSON
 * object land on the inherited properties. It nests other view objects: teachers, a team, the
 * report state, an outline of sections with their agenda items, and the next agenda item in
 * ComingAgenda. Start and end times go through MillisecondEpochLocalTimeConverter. Nulls are
 * ignored, so missing nested objects and URLs stay null.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// OptIn is declared on both this class and IdNameVo, so inherited and new properties alike are
    /// mapped only through their JsonProperty attributes.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class LessonDetailVo: IdNameVo
    {

        [JsonProperty(PropertyName = "lessonCategory", NullValueHandling = NullValueHandling.Ignore)]
        public LessonCategory LessonCategory { get; set; }


        [JsonProperty(PropertyName = "startTime", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(MillisecondEpochLocalTimeConverter))]
        public DateTime StartTime { get; set; }

        [JsonProperty(PropertyName = "endTime", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(MillisecondEpochLocalTimeConverter))]
        public DateTime EndTime { get; set; }

        [JsonProperty(PropertyName = "teachers", NullValueHandling = NullValueHandling.Ignore)]
        public List<TeacherVo> Teachers { get; set; }

        [JsonProperty(PropertyName = "subName", NullValueHandling = NullValueHandling.Ignore)]
        public String SubName { get; set; }

        [JsonProperty(PropertyName = "lessonUserReportState", NullValueHandling = NullValueHandling.Ignore)]
        public LessonUserReportStateVo LessonUserReportState { get; set; }

        [JsonProperty(PropertyName = "outline", NullValueHandling = NullValueHandling.Ignore)]
        public LessonHomePageOutlineVo Outline { get; set; }

        [JsonProperty(PropertyName = "withMentor", NullValueHandling = NullValueHandling.Ignore)]
        public bool WithMentor { get; set; }

        [JsonProperty(PropertyName = "withHomework", NullValueHandling = NullValueHandling.Ignore)]
        public bool WithHomework { get; set; }    

        [JsonProperty(PropertyName = "team", NullValueHandling = NullValueHandling.Ignore)]
        public TeamVo Team { get; set; }

        [JsonProperty(PropertyName = "rankListUrl", NullValueHandling = NullValueHandling.Ignore)]
        public String RankListUrl { get; set; }


        [JsonProperty(PropertyName = "homeworkListUrl", NullValueHandling = NullValueHandling.Ignore)]
        public String HomeworkListUrl { get; set; }


        /// <summary>
        /// ComingAgenda has the same AgendaItemVo shape as the outline's agenda items, so it can be
        /// turned into an EpisodeDetailVo in the same way.
        /// </summary>
        [JsonProperty(PropertyName = "comingAgenda", NullValueHandling = NullValueHandling.Ignore)]
        public AgendaItemVo ComingAgenda { get; set; }

        [JsonProperty(PropertyName = "lessonSaleType", NullValueHandling = NullValueHandling.Ignore)]
        public LessonSaleType LessonSaleType { get; set; }
    }
}
