/*
 * Declares the JSON shape of an accessory: a single "type" number, plus static codes for the kinds
 * of accessory that number can carry.
 */
using System;

using Newtonsoft.Json;

namespace Tutor.Foundation.json
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class AccessoryVO
    {
        public static int UnknowType = 0;
        public static int OptionType = 101;
        public static int RichOptionType = 102;
        public static int TranslationType = 151;
        public static int LabelcontentType = 181;
        public static int LawType = 183;
        public static int MediaType = 184;

        /// <summary>
        /// Nulls are ignored, so a JSON null or missing type leaves Type at 0, which equals
        /// UnknowType.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "type")]
        public int Type
        {
            get;
            set;
        }
    }
}
