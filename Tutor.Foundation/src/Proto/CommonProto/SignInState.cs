namespace Tutor.Foundation.Proto.CommonProto
{
    /// <summary>
    /// 签到状态
    /// </summary>
    public enum SignInState
    {
        /// <summary>
        /// 进入讲义就出现
        /// </summary>
        Init = 0,
        /// <summary>
        /// 签到中
        /// </summary>
        Ing = 100,
        /// <summary>
        /// 签到结束，有前三名学生
        /// </summary>
        ShowRank = 200,
        /// <summary>
        /// 签到结束，无人答对
        /// </summary>
        NoRank = 300,
        /// <summary>
        /// 隐藏
        /// </summary>
        End = 400,
    }
}
