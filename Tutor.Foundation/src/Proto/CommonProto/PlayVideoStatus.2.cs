/*
 * Video playback states numbered 0, 100 and 200, so Init is the zero default.
 */
namespace Tutor.Foundation.Proto.CommonProto
{
    using ProtoBuf;

    public enum PlayVideoStatus
    {
        Init = 0,
        Playing = 100,
        Ended = 200
    }
}
