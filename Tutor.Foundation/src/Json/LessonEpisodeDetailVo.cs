/*
 * Extends EpisodeDetailVo with the lessons related to an episode and the episode's attendance
 * figures, each read only through the keys marked here.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class LessonEpisodeDetailVo : EpisodeDetailVo
    {
        /// <summary>
        /// Both members stay null when their keys are missing or null. RelatedLessons notifies only
        /// when the list itself is replaced.
        /// </summary>
        private List<LessonVo> _relatedLessons;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "relatedLessons")]
        public List<LessonVo> RelatedLessons
        {
            get { return _relatedLessons; }
            set { Set(ref _relatedLessons, value, "RelatedLessons"); }
        }

        private EpisodeAttendanceInfoVo _attendanceInfo;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "attendanceInfo")]
        public EpisodeAttendanceInfoVo AttendanceInfo
        {
            get { return _attendanceInfo; }
            set { Set(ref _attendanceInfo, value, "AttendanceInfo"); }
        }
    }
}
