/*
 * Result of one answer in a jam report, sent by the server as the integer answer status code.
 */
namespace Tutor.Foundation.Json
{
    public enum JamAnswerStatus
    {
        Wrong = -1,
        Partial = 0,
        Correct = 1,
        NoAnswer = 10,
        CannotAnswer = 11,
        GiantAnswered = 12
    }
}
