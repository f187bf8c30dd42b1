/* How a student answered one question, as marked on the mentor's timeline. */
namespace Tutor.Student.MVVM.Control
{
    public enum QuestionStatus
    {
        Unknown,
        NotSubmitted,
        Correct,
        Incorrect,
        Partial,
    }
}
