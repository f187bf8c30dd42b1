/*
 * Folds the quiz-specific QuizStatus into the shared CommonEnglishQuizStatus, collapsing four
 * states into three.
 */
using Tutor.Foundation.Proto.CommonProto;

namespace Tutor.Foundation.Proto.LargeProto
{
    public static class QuizStatusExtensions
    {
        public static CommonEnglishQuizStatus ToCommonEnglishQuizStatus(this QuizStatus status)
        {
            switch (status)
            {
                case QuizStatus.Init:
                    return CommonEnglishQuizStatus.NoQuiz;
                case QuizStatus.Quizzing:
                    return CommonEnglishQuizStatus.Started;
                // Both ShowRank and End map to Ended, so the common status cannot tell rank
                // display apart from a finished quiz.
                case QuizStatus.ShowRank:
                    return CommonEnglishQuizStatus.Ended;
                case QuizStatus.End:
                    return CommonEnglishQuizStatus.Ended;
                // Values outside the four named cases, which a raw cast from an int can produce,
                // fall back to NoQuiz.
                default:
                    return CommonEnglishQuizStatus.NoQuiz;
            }
        }
    }
}
