using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// 学生的选择题答案
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ChoiceAnswerVo : AnswerVo
    {
        /// <summary>
        /// 学生选择的内容
        /// </summary>
        [JsonProperty(PropertyName = "choice", NullValueHandling = NullValueHandling.Ignore)]
        public string Choice { get; set; }
    }
}
