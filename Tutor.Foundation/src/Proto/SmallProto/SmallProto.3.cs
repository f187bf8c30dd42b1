/*
 * Small-class enums: a single-question quiz status and a session type where Audio is 0 and Video
 * 1.
 */
namespace Tutor.Foundation.Proto.SmallProto
{
    using ProtoBuf;

    public enum SingleQuestionQuizStatus
    {
        Init = 0,
        Ing = 100,
        /// <summary>
        /// 0x7d is 125, so Stopped orders between Ing (100) and Published (150).
        /// </summary>
        Stopped = 0x7d,
        Published = 150,
        End = 200
    }

    public enum StudentSessionType
    {
        Audio,
        Video
    }
}
