/*
 * Declares the base answer shape, a numeric "type", with static codes for answer types and answer
 * statuses, and a choice answer that adds the chosen text.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Tutor.Foundation.json
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class AnswerVO
    {
        /// <summary>
        /// ParseStatistics compares a correct answer's "type" with ChoiceType to decide whether to
        /// build a ChoiceAnswerVO; no other code is matched there.
        /// </summary>
        public static int ChoiceType = 201;
        public static int BlankFillingType = 202;
        public static int RichTextType = 203;
        public static int ImageType = 205;

        public static int StatusWrong = -1;
        public static int StatusPartial = 0;
        public static int StatusCorrect = 1;
        public static int StatusNoAnswer = 10;
        public static int StatusCannotAnswer = 11;
        public static int StatusGiantAnswered = 12;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "type")]
        public int Type { get; set; }
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ChoiceAnswerVO : AnswerVO
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "choice")]
        public string Choice { get; set; }
    }
}
