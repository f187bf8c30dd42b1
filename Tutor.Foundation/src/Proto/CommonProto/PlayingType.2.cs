/*
 * Kinds of playing source; Unknown is -1, so the zero default is Video, not Unknown.
 */
namespace Tutor.Foundation.Proto.CommonProto
{
    using ProtoBuf;

    public enum PlayingType
    {
        Unknown = -1,
        Video = 0,
        Screen = 100,
        Foreign = 200
    }
}
