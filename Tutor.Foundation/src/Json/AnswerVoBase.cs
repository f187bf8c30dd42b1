/*
 * Base of a question's answer: its answer type code and the answer kept as one string.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class AnswerVo : ObservableObject
    {
        private AnswerType _type;
        private string _answerInString;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "type")]
        public AnswerType Type
        {
            get { return _type; }
            set { Set(ref _type, value, "Type"); }
        }

        public string AnswerInString
        {
            get { return _answerInString; }
            set { Set(ref _answerInString, value, "AnswerInString"); }
        }
    }
}
