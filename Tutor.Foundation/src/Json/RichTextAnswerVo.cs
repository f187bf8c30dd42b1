/*
 * Answer form whose content is a single string field named answer. The string is stored as sent,
 * without parsing or checking.
 */
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class RichTextAnswerVo : AnswerVo
    {
        private string _answer;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "answer")]
        public string Answer
        {
            get { return _answer; }
            set { Set(ref _answer, value, "Answer"); }
        }
    }
}
