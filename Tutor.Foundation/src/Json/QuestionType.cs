/*
 * Kind of a question, sent by the server as an integer.
 */
namespace Tutor.Foundation.Json
{
    public enum QuestionType
    {
        SingleChoice = 0,
        MultipleChoice = 1,
        TrueOrFalse = 8,
        Order = 9,
        Choice = 201,
        BlankFilling = 202
    }
}
