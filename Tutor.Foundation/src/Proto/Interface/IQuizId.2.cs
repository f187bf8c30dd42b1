/*
 * Read-only quiz identifier exposed as a long.
 */
namespace Tutor.Foundation.Proto.Interface
{
    public interface IQuizId
    {
        long QuizId { get; }
    }
}
