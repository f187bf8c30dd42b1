/*
 * Holds the view models for quiz answer and ranking statistics. Helpers turn a question's data
 * into option lists, display letters, correctness checks and true-or-false image kinds.
 * AnswerStatisticInfo notifies bindings when its main values change; RankStatisticInfo is a plain
 * data holder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight;
using Tutor.Foundation.Json;
using Tutor.Logic.Model;

namespace Tutor.Logic.Model
{
    /// <summary>
    /// Gives models MVVM Light's change notification. The constructor is protected, so the class is
    /// only usable through subclasses.
    /// </summary>
    public abstract class BaseModel : ObservableObject
    {
        protected BaseModel()
        {
        }
    }

    public class AnswerStatisticInfo : BaseModel
    {
        private string _answer;
        private int _rate;
        private bool _isRightAnswer;

        public string Answer
        {
            get { return _answer; }
            // Set raises PropertyChanged only when the new value differs from the stored one.
            set { Set(() => Answer, ref _answer, value); }
        }

        public int Rate
        {
            get { return _rate; }
            set { Set(() => Rate, ref _rate, value); }
        } 

        public bool IsRightAnswer
        {
            get { return _isRightAnswer; }
            set { Set(() => IsRightAnswer, ref _isRightAnswer, value); }
        }

        /// <summary>
        /// QuestionType and AnswerImageType are plain auto-properties and raise no change
        /// notification.
        /// </summary>
        public QuestionType QuestionType { get; set; }

        public AnswerImageType AnswerImageType { get; set; }
    }

    public class RankStatisticInfo
    {
        public int RankIndex { get; set; }
        public string NickName { get; set; }
        public string RankTime { get; set; }
        public bool IsStudentSelf { get; set; }

        public bool HasCorrectRate { get; set; }
        public string TeamName { get; set; }
        public int CorrectCount { get; set; }
    }

    public static class QuestionHelper
    {
        /// <summary>
        /// Walks the accessories from last to first and overwrites the result at each option-type
        /// match, so the match nearest the front wins. Returns an empty list when nothing matches;
        /// otherwise it returns the accessory's own list object.
        /// </summary>
        public static List<string> GetRightOptions(this QuestionVo vo)
        {
            List<string> options = new List<string>();
            for (int i = vo.Accessories.Count() - 1; i >= 0; i--)
            {
                if (((AccessoryVo)vo.Accessories.ElementAt(i)).Type == AccessoryVo.OptionType ||
                    ((AccessoryVo)vo.Accessories.ElementAt(i)).Type == AccessoryVo.RichOptionType)
                {
                    options = (List<string>)vo.Accessories.ElementAt(i).Options;
                }
            }
            return options;
        }

        public static string FormatAnswer(int index, QuestionType questionType)
        {
            string result = string.Empty;
            // True-or-false uses index 0 for "√" and any other index for "×".
            if (questionType == QuestionType.TrueOrFalse)
            {
                result = index == 0 ? "√" : "×";
            }
            else
            {
                // 65 is the character code of 'A', so index 0 gives "A" and index 2 gives "C".
                result = Convert.ToChar(65 + index).ToString();
            }
            return result;
        }

        /// <summary>
        /// True when the answer character appears anywhere in rightAnswer, so keys with several
        /// answers work: 'B' against "ABD" is true, 'C' is false.
        /// </summary>
        public static bool IsRightAnswer(char answer, string rightAnswer)
        {
            bool result = false;
            for (int index = 0; index < rightAnswer.Length; index++)
            {
                if (rightAnswer.ElementAt(index) == answer)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Only true-or-false questions get an image kind. "√" maps to CheckRight or CheckWrong and
        /// any other answer to CrossRight or CrossWrong, chosen by isRightAnswer. Other question
        /// types get Unknown.
        /// </summary>
        public static AnswerImageType FormatAnswerImageType(bool isRightAnswer, string answer, QuestionType type)
        {

            if (type == QuestionType.TrueOrFalse)
            {
                if (isRightAnswer)
                {
                    if (!string.Equals(answer, "√", StringComparison.CurrentCultureIgnoreCase))
                        return AnswerImageType.CrossRight;
                    return AnswerImageType.CheckRight;
                }

                if (!string.Equals(answer, "√", StringComparison.CurrentCultureIgnoreCase))
                    return AnswerImageType.CrossWrong;
                return AnswerImageType.CheckWrong;
            }
            return AnswerImageType.Unknown;
        }
    }
}
