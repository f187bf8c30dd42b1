/*
 * Lets the live quiz flow tell a listener whether a quiz is in progress.
 */
namespace Tutor.Student.MVVM.Interface
{
    public interface ILiveQuizAware
    {
        void UpdateQuizState(bool inQuiz);
    }
}
