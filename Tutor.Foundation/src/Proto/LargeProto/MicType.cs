/*
 * Mic kinds, implicitly numbered Unknown 0, Audio 1, Video 2.
 */
namespace Tutor.Foundation.Proto.LargeProto
{
    public enum MicType
    {
        Unknown,
        Audio,
        Video,
    }
}
