/*
 * Kinds of answer image, either check or cross and each right or wrong, or unknown.
 */
namespace Tutor.Student.MVVM.Model
{
    public enum AnswerImageType
    {
        Unknown = 0,

        CheckRight = 1,

        CheckWrong = 2,

        CrossRight = 3,

        CrossWrong = 4,
    }
}
