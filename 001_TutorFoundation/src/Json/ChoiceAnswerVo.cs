/*
 * Answer form for choice questions. It adds the chosen option as a string to the AnswerVo base and
 * uses that base's Set for change notices.
 */
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ChoiceAnswerVo : AnswerVo
    {
        private string _choice;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "choice")]
        public string Choice
        {
            get { return _choice; }
            set { Set(ref _choice, value, "Choice"); }
        }
    }
}
