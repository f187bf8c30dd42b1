/*
 * Kinds of quiz: exam, homework or level test.
 */
namespace Tutor.Student.MVVM.View
{
    public enum QuizType
    {
        Exam = 0,

        Homework = 1,

        LevelTest = 2,
    }
}
