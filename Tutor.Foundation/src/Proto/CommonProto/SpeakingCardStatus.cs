namespace Tutor.Foundation.Proto.CommonProto
{
    /// <summary>
    /// 口语绘本状态
    /// </summary>
    public enum SpeakingCardStatus
    {
        /// <summary>
        /// 无口语绘本
        /// </summary>
        NoSpeakingCard = 0,

        /// <summary>
        /// 已显示口语绘本
        /// </summary>
        Showed = 100,

        /// <summary>
        /// 已开始跟读
        /// </summary>
        Started = 200,

        /// <summary>
        /// 显示排名
        /// </summary>
        ShowRank = 250,

        /// <summary>
        /// 已结束
        /// </summary>
        Ended = 300,
    }
}
