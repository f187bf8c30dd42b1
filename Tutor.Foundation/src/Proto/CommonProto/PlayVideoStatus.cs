namespace Tutor.Foundation.Proto.CommonProto
{
    /// <summary>
    /// 视频播放状态
    /// </summary>
    public enum PlayVideoStatus
    {
        /// <summary>
        /// 初始状态为暂停
        /// </summary>
        Init = 0,
        /// <summary>
        /// 视频播放中
        /// </summary>
        Playing = 100,
        /// <summary>
        /// 已结束播放视频状态
        /// </summary>
        Ended = 200,
    }
}
