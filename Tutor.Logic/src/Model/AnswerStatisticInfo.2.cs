/*
 * Observable row of answer statistics. Answer, Rate and IsRightAnswer raise change notifications
 * through Set. QuestionType and AnswerImageType are plain auto-properties that never notify.
 */
namespace Tutor.Logic.Model
{
    public class AnswerStatisticInfo : BaseModel
    {
        private string _answer;

        public string Answer
        {
            get { return _answer; }
            // MvvmLight's Set raises PropertyChanged only when the new value differs from the
            // stored one.
            set { Set(() => Answer, ref _answer, value); }
        }

        private int _rate;

        public int Rate
        {
            get { return _rate; }
            set { Set(() => Rate, ref _rate, value); }
        }

        private bool _isRightAnswer;

        public bool IsRightAnswer
        {
            get { return _isRightAnswer; }
            set { Set(() => IsRightAnswer, ref _isRightAnswer, value); }
        }

        public Foundation.Json.QuestionType QuestionType { get; set; }

        public AnswerImageType AnswerImageType { get; set; }

        public AnswerStatisticInfo()
        {
        }
    }
}
