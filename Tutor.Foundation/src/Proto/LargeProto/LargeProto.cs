/*
 * Enums for large-class protos. BallotType and MicType take the implicit values 0, 1 and 2, so
 * Unknown is their default; QuizStatus and TeamScoreState use spaced codes, with ShowRank at 150.
 */
namespace Tutor.Foundation.Proto.LargeProto
{
    using ProtoBuf;
    using System;

    public enum BallotType
    {
        Unknown,
        Single,
        Multi
    }

    public enum MicType
    {
        Unknown,
        Audio,
        Video
    }

    public enum QuizStatus
    {
        Init = 0,
        Quizzing = 100,
        ShowRank = 150,
        End = 200
    }

    public enum TeamScoreState
    {
        Close = 0,
        Open = 100
    }
}
