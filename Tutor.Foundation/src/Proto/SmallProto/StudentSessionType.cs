/*
 * Student link kinds with implicit values: Audio is 0 and the default, Video is 1.
 */
namespace Tutor.Foundation.Proto.SmallProto
{
    public enum StudentSessionType
    {
        /// <summary>
        /// 语音连线
        /// </summary>
        Audio,

        /// <summary>
        /// 视频连线
        /// </summary>
        Video,
    }
}
