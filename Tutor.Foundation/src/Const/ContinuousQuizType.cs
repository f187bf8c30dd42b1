/*
 * Kinds of continuous quiz, as carried in SectionProto.QuizType.
 */
namespace Tutor.Foundation.Const
{
    public enum ContinuousQuizType
    {
        None = 0,
        Entry = 1,
        Exit = 2,
        PostClass = 3
    }
}
