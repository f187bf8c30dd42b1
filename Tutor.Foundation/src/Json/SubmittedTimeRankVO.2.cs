/*
 * One entry in a ranking by submission time: a student's id and nickname, the place reached and
 * the elapsed time, as read from the server's JSON.
 */
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// ElapsedTime is a plain int with no unit conversion here. A null or missing field in the JSON
    /// leaves it at 0.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class SubmittedTimeRankVo
    {
        /// <summary>
        /// 学生Id
        /// </summary>
        [JsonProperty(PropertyName = "studentId", NullValueHandling = NullValueHandling.Ignore)]
        public int StudentId { get; set; }

        /// <summary>
        /// 名次
        /// </summary>
        [JsonProperty(PropertyName = "ordinal", NullValueHandling = NullValueHandling.Ignore)]
        public int Ordinal { get; set; }

        /// <summary>
        /// 学生昵称
        /// </summary>
        [JsonProperty(PropertyName = "nickname", NullValueHandling = NullValueHandling.Ignore)]
        public string Nickname { get; set; }

        /// <summary>
        /// 耗时
        /// </summary>
        [JsonProperty(PropertyName = "elapsedTime", NullValueHandling = NullValueHandling.Ignore)]
        public int ElapsedTime { get; set; }
    }
}
