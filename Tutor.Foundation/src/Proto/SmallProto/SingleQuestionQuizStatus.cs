namespace Tutor.Foundation.Proto.SmallProto
{
    /// <summary>
    /// 单题答题状态
    /// </summary>
    public enum SingleQuestionQuizStatus
    {
        /// <summary>
        /// 进入讲义默认初始状态
        /// </summary>
        Init = 0,

        /// <summary>
        /// 答题已开始
        /// </summary>
        Ing = 100,

        /// <summary>
        /// 已停止收卷
        /// </summary>
        Stopped = 125,

        /// <summary>
        /// 已发布讲评
        /// </summary>
        Published = 150,

        /// <summary>
        /// 答题讲评结束
        /// </summary>
        End = 200
    }
}
