/*
 * Json.NET shapes for exercise questions and a student's answer. QuestionVO nests a MaterialVO,
 * option accessories, a correct ChoiceAnswerVO and a UserAnswerVO. UserAnswerVOExt converts
 * between the raw JSON in AnswerRaw and the typed Answer: ParseAnswer fills Answer from AnswerRaw,
 * and ToAnswer rebuilds AnswerRaw from Answer. Only AnswerRaw is bound to the "answer" key, so a
 * changed Answer is not written under that key until ToAnswer has run.
 */
using Tutor.Foundation.Json;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Tutor.Foundation.json
{
    [JsonObject(MemberSerialization.OptOut)]
    public class OptionAccessoryVO : AccessoryVO
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "options")]
        public IEnumerable<string> Options { get; set; }
    }

    [JsonObject(MemberSerialization.OptOut)]
    public class MaterialVO
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id { get; set; }

        /// <summary>
        /// Content is an int here, unlike the string Content on QuestionVO.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "content")]
        public int Content { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "accessories")]
        public IEnumerable<AccessoryVO> Accessories { get; set; }
    }

    [JsonObject(MemberSerialization.OptOut)]
    public class QuestionVO
    {
        /// <summary>
        /// Codes for the Type property. The numbers jump, leaving no codes for 7 through 10, 17
        /// through 49 or 51 through 60, so a value outside this set has no named constant.
        /// </summary>
        public const int SingleChoice = 1;
        public const int MultiChoice = 2;
        public const int UncertainChoice = 3;
        public const int Cloze = 4;
        public const int TrueOrFalse = 5;
        public const int ReadingComprehension5In7 = 6;
        public const int Proof = 11;
        public const int Essay = 12;
        public const int Calculation = 13;
        public const int ReadingComprehension = 14;
        public const int Analysis = 15;
        public const int Correction = 16;
        public const int Other = 50;
        public const int BlankFilling = 61;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "courseId")]
        public int CourseId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "content")]
        public string Content { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "shortSource")]
        public string ShortSource { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "type")]
        public int Type { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "difficulty")]
        public int Difficulty { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "createdTime")]
        public long CreatedTime { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "material")]
        public MaterialVO Material { get; set; }

        /// <summary>
        /// Deserialized straight into ChoiceAnswerVO, whatever the question's Type.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "correctAnswer")]
        public ChoiceAnswerVO CorrectAnswer { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "accessories")]
        public IEnumerable<OptionAccessoryVO> Accessories { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "userAnswer")]
        public UserAnswerVO UserAnswer { get; set; }
    }

    [JsonObject(MemberSerialization.OptOut)]
    public class UserAnswerVO
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "questionId")]
        public int QuestionId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "questionIndex")]
        public int QuestionIndex { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "lastAnswerTime")]
        public string LastAnswerTime { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "answer")]
        public Newtonsoft.Json.Linq.JObject AnswerRaw { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "time")]
        public int Time { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "flag")]
        public int Flag { get; set; }

        /// <summary>
        /// With OptOut and no attribute, Json.NET still writes this property under the key
        /// "Answer". The "answer" key binds to AnswerRaw, so this property is set only through
        /// ParseAnswer.
        /// </summary>
        public AnswerVO Answer { get; set;}
    }

    public static class UserAnswerVOExt
    {
        /// <summary>
        /// Reads "type" from AnswerRaw. For 201 it builds a ChoiceAnswerVO from the "choice" value;
        /// for example, {"type":201,"choice":"A"} gives Type 201 and Choice "A". For 202, 203 and
        /// every other type, Answer is left as it was. A null AnswerRaw returns at once.
        /// </summary>
        public static void ParseAnswer(this UserAnswerVO answer) 
        {
            if (answer.AnswerRaw == null) return;
            // AnswerRaw must hold an integer "type"; otherwise this line throws.
            int questionType = int.Parse (answer.AnswerRaw ["type"].ToString ());
            switch (questionType) 
            {
            case 201:
                answer.Answer = new ChoiceAnswerVO { Type = questionType, Choice = answer.AnswerRaw ["choice"].ToString () };
                break;
            case 202:
                break;
            case 203:
                break;
            default:
                return;
            }
        }
        /// <summary>
        /// Serializes Answer with JsonHelper. For type 201 it parses that text back into AnswerRaw,
        /// so the typed answer is written under "answer"; for any other type, AnswerRaw is left
        /// unchanged. These answer codes are separate from the question codes in QuestionVO.
        /// </summary>
        public static void ToAnswer(this UserAnswerVO answer)
        {
            if (answer.Answer == null) return;
            string raw = JsonHelper.ObjectToString (answer.Answer);
            switch(answer.Answer.Type)
            {
            case 201:
                answer.AnswerRaw = JsonHelper.StringToObject (raw);
                break;
            case 202:
                break;
            case 203:
                break;
            default:
                return;
            }
        }
    }
}
