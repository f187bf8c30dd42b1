/*
 * Helpers for showing and grading quiz answers. They extract a question's option list from its
 * accessories, turn an option index into a letter or a judge symbol, test an answer character
 * against a right-answer string, and choose the image for a judge answer.
 */
using System;
using System.Collections.Generic;
using Tutor.Foundation.Json;
using Tutor.Foundation.Interface;
using System.Linq;



namespace Tutor.Logic.Model
{
    public static class QuestionHelper
    {
        public static List<string> GetRightOptions(this QuestionVo vo)
        {
            var options = new List<string>();
            // Walks the accessories from last to first and overwrites options on each option or
            // rich-option match, so the earliest matching accessory wins. With no match, an empty
            // list is returned. The cast throws if Options is not a List<string>.
            for (var index = vo.Accessories.Count() - 1; index >= 0; index--)
            {
                if (((AccessoryVo)vo.Accessories.ElementAt(index)).Type == AccessoryVo.OptionType ||
                    ((AccessoryVo)vo.Accessories.ElementAt(index)).Type == AccessoryVo.RichOptionType)
                    options = (List<string>)vo.Accessories.ElementAt(index).Options;
            }

            return options;
        }

        public static string FormatAnswer(int index, QuestionType questionType)
        {
            var answer = string.Empty;

            // Non-judge questions map the index to a capital letter: 0 gives "A" and 2 gives "C".
            // Judge questions map 0 to the check mark and any other index to the cross.
            if (questionType != QuestionType.Judge)
                answer = Convert.ToChar(65 + index).ToString();
            else
                answer = index == 0 ? "√" : "×";

            return answer;
        }

        public static bool IsRightAnswer(char answer, string rightAnswer)
        {
            var result = false;

            // Returns true if answer appears anywhere in rightAnswer. For example, 'B' against
            // "ABD" is true. An empty rightAnswer gives false, and a null one throws.
            for (int i = 0; i < rightAnswer.Length; i++)
            {
                if (rightAnswer.ElementAt(i) == answer)
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        public static AnswerImageType FormatAnswerImageType(bool isRightAnswer, string answer, QuestionType type)
        {
            // Only judge questions get an image type; every other type yields Unknown. Comparing
            // answer with the check mark picks check or cross, and isRightAnswer picks the Right
            // or Wrong variant.
            if (type == QuestionType.Judge)
            {
                if (isRightAnswer)
                    return string.Equals(answer, "√", StringComparison.CurrentCultureIgnoreCase) ? AnswerImageType.CheckRight : AnswerImageType.CrossRight;
                else
                    return string.Equals(answer, "√", StringComparison.CurrentCultureIgnoreCase) ? AnswerImageType.CheckWrong : AnswerImageType.CrossWrong;
            }

            return AnswerImageType.Unknown;
        }
    }
}
