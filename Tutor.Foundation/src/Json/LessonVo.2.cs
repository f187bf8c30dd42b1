/*
 * Summarizes a lesson with its category, flags for group, class and mentor, and its team data.
 * Nulls are ignored on reading, so missing flags stay false and missing team data stays null.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class LessonVo
    {

        [JsonProperty(PropertyName = "id", NullValueHandling = NullValueHandling.Ignore)]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "name", NullValueHandling = NullValueHandling.Ignore)]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "category", NullValueHandling = NullValueHandling.Ignore)]
        public LessonCategory Category { get; set; }

        [JsonProperty(PropertyName = "groupExisted", NullValueHandling = NullValueHandling.Ignore)]
        public Boolean GroupExisted { get; set; }

        [JsonProperty(PropertyName = "classExisted", NullValueHandling = NullValueHandling.Ignore)]
        public Boolean ClassExisted { get; set; }

        [JsonProperty(PropertyName = "withMentor", NullValueHandling = NullValueHandling.Ignore)]
        public Boolean WithMentor { get; set; }

        /// <summary>
        /// Team holds a single TeamVo and Teams holds an array of them, read from separate keys.
        /// Nothing here relates one to the other.
        /// </summary>
        [JsonProperty(PropertyName = "team", NullValueHandling = NullValueHandling.Ignore)]
        public TeamVo Team { get; set; }

        [JsonProperty(PropertyName = "mentorType", NullValueHandling = NullValueHandling.Ignore)]
        public string MentorType { get; set; }

        [JsonProperty(PropertyName = "teams", NullValueHandling = NullValueHandling.Ignore)]
        public TeamVo[] Teams { get; set; }
    }
}
