namespace Tutor.Foundation.Proto.CommonProto
{
    /// <summary>
    /// 通用英语答题状态
    /// </summary>
    public enum CommonEnglishQuizStatus
    {
        /// <summary>
        /// 无答题
        /// </summary>
        NoQuiz = 0,

        /// <summary>
        /// 已开始、已在下讲义
        /// </summary>
        Started = 100,

        /// <summary>
        /// 已停止
        /// </summary>
        Stopped = 200,

        /// <summary>
        /// 已发布
        /// </summary>
        Published = 300,

        /// <summary>
        /// 已结束
        /// </summary>
        Ended = 400,
    }
}
