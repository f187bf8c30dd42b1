/*
 * Carries one student's result in a lesson jam, as the server sends it in JSON: the jam and the
 * lesson, the rank reached, the score and the beat rate. It only holds values and computes
 * nothing.
 */
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// Opt-in mode maps only members marked with JsonProperty. Since every property ignores null, a
    /// JSON null or a missing key leaves the C# default: 0 for numbers and null for strings.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class LessonJamReportVo
    {
        /// <summary>
        /// 战况Id
        /// </summary>
        [JsonProperty(PropertyName = "jamId", NullValueHandling = NullValueHandling.Ignore)]
        public int JamId { get; set; }

        /// <summary>
        /// 战况名称
        /// </summary>
        [JsonProperty(PropertyName = "jamName", NullValueHandling = NullValueHandling.Ignore)]
        public string JamName { get; set; }

        /// <summary>
        /// 课程Id
        /// </summary>
        [JsonProperty(PropertyName = "lessonId", NullValueHandling = NullValueHandling.Ignore)]
        public int LessonId { get; set; }

        /// <summary>
        /// 课程名称
        /// </summary>
        [JsonProperty(PropertyName = "lessonName", NullValueHandling = NullValueHandling.Ignore)]
        public string LessonName { get; set; }

        /// <summary>
        /// 排名
        /// </summary>
        [JsonProperty(PropertyName = "rank", NullValueHandling = NullValueHandling.Ignore)]
        public int Rank { get; set; }

        /// <summary>
        /// 得分
        /// </summary>
        [JsonProperty(PropertyName = "score", NullValueHandling = NullValueHandling.Ignore)]
        public float Score { get; set; }

        /// <summary>
        /// Kept as the float the server sends, with no scaling or range check here.
        /// </summary>
        [JsonProperty(PropertyName = "beatRate", NullValueHandling = NullValueHandling.Ignore)]
        public float BeatRate { get; set; }
    }
}
