/*
 * Roles of a question section, as carried in SectionProto.QuestionRole.
 */
namespace Tutor.Foundation.Const
{
    public enum QuestionRole
    {
        QuestionUnknown = 0,
        Question = 4,
        // The page that holds a question's worked solution.
        Solution = 5
    }
}
