/*
 * Adds the lesson to an episode schedule item, so a formal lesson carries every episode and base
 * field plus a LessonVo parsed from the lesson key.
 */
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// 学生到场情境日程项-正式课
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class LessonEpisodeAgendaItemVo : EpisodeAgendaItemVo
    {
        private LessonVo _lesson;

        /// <summary>
        /// 课程
        /// </summary>
        [JsonProperty(PropertyName = "lesson", NullValueHandling = NullValueHandling.Ignore)]
        public LessonVo Lesson
        {
            get { return _lesson; }
            set { Set(() => Lesson, ref _lesson, value); }
        }
    }
}
