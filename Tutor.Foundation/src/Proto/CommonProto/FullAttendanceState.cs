namespace Tutor.Foundation.Proto.CommonProto
{
    /// <summary>
    /// 全勤奖状态
    /// </summary>
    public enum FullAttendanceState
    {
        /// <summary>
        /// 进入教室即出现
        /// </summary>
        Init = 0,
        /// <summary>
        /// 显示全勤排名
        /// </summary>
        ShowRank = 100,
        /// <summary>
        /// 已结束
        /// </summary>
        End = 200,
    }
}
