/*
 * Read-only single-question quiz state: status as CommonEnglishQuizStatus, quiz id, start time and
 * an availability flag.
 */
namespace Tutor.Foundation.Proto.Interface
{
    using Tutor.Foundation.Proto.CommonProto;

    public interface ISingleQuestionQuizStateProto
    {
        CommonEnglishQuizStatus CommonEnglishQuizStatus { get; }

        long QuizId { get; }

        long QuizStartTime { get; }

        bool Available { get; }
    }
}
