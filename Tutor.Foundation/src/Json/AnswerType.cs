/*
 * Kind of an answer, as the integer answer type code.
 */
namespace Tutor.Foundation.Json
{
    public enum AnswerType
    {
        Choice = 201
    }
}
