using Newtonsoft.Json;
using System.Collections.Generic;

namespace Tutor.Foundation.Json
{
    /// <summary>
    /// 填空题答案
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class BlankFillingAnswerVo : AnswerVo
    {
        /// <summary>
        /// 学生在每个填空处答案
        /// </summary>
        [JsonProperty(PropertyName = "blanks", NullValueHandling = NullValueHandling.Ignore)]
        public List<string> Blanks { get; set; }
    }
}
