/*
 * Coded states for the common English quiz and full attendance flows, numbered in steps of 100
 * with the first member at zero.
 */
namespace Tutor.Foundation.Proto.CommonProto
{
    using ProtoBuf;

    public enum CommonEnglishQuizStatus
    {
        NoQuiz = 0,
        Started = 100,
        Stopped = 200,
        Published = 300,
        Ended = 400
    }

    public enum FullAttendanceState
    {
        Init = 0,
        ShowRank = 100,
        End = 200
    }
}
