/*
 * Answer form for choice questions. It adds the chosen option as a string to the AnswerVo base and
 * uses that base's Set for change notices.
 */
using System;
using System.Linq;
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

        /// <summary>
        /// The chosen option indexes: Choice is comma-separated ("0,2").
        /// </summary>
        public int[] AnswerChoice =>
            (Choice ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
    }
}
