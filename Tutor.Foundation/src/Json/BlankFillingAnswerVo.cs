/*
 * Answer form for fill-in-the-blank questions, holding one string per blank in the order of the
 * JSON array. A null or missing array leaves Blanks null.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class BlankFillingAnswerVo : AnswerVo
    {
        private List<string> _blanks;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "blanks")]
        public List<string> Blanks
        {
            get { return _blanks; }
            set { Set(ref _blanks, value, "Blanks"); }
        }
    }
}
