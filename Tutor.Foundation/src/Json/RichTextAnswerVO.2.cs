using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// 富文本答案
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class RichTextAnswerVo : AnswerVo
    {
        /// <summary>
        /// 学生的富文本答案
        /// </summary>
        [JsonProperty(PropertyName = "answer", NullValueHandling = NullValueHandling.Ignore)]
        public string Answer { get; set; }
    }
}
