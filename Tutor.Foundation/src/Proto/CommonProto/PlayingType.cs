/*
 * Kinds of playing source. Unknown is -1, so the default value 0 is Video.
 */
namespace Tutor.Foundation.Proto.CommonProto
{
    /// <summary>
    /// 播放类型
    /// </summary>
    public enum PlayingType
    {
        Unknown = -1,
        Video = 0,
        Screen = 100,
        Foreign = 200,
    }
}
