/*
 * Kinds of quiz: exam or homework.
 */
namespace Tutor.Student.MVVM.View
{
    public enum QuizType
    {
        Exam = 0,

        Homework = 1,
    }
}
