/*
 * Holds one row of answer statistics: an answer's text, its rate and whether it is the right
 * answer, plus the question type and image type. The first three go through the base class's Set
 * helper so that bindings can follow them.
 */
using Tutor.Logic.Model;

namespace Tutor.Student.MVVM.Model {
    public class AnswerStatisticInfo:BaseModel {

        private string _answer;
        private int _rate;
        private bool _isRightAnswer;

        public string Answer
        {
            get
            {
                return _answer;
            }
            set
            {
                Set(() => this.Answer, ref _answer, value);
            }
        }

        public int Rate
        {
            get
            {
                return _rate;
            }
            set
            {
                Set(() => this.Rate, ref _rate, value);
            }
        }

        public bool IsRightAnswer
        {
            get
            {
                return _isRightAnswer;
            }
            set
            {
                Set(() => this.IsRightAnswer, ref _isRightAnswer, value);
            }            
        }

        /// <summary>
        /// QuestionType and AnswerImageType are plain auto-properties that raise no change
        /// notification of their own, unlike the three properties above.
        /// </summary>
        public int QuestionType { get; set; }

        public AnswerImageType AnswerImageType { get; set; }
    }
}
