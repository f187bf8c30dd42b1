using Tutor.Foundation.Proto.CommonProto;

namespace Tutor.Foundation.Proto.Interface
{
    /// <summary>
    /// 教室属性
    /// </summary>
    public interface IRoomInfoProto
    {
        /// <summary>
        /// 教室里面的属性
        /// </summary>
        IMembershipProto Membership { get; set; }

        /// <summary>
        /// 课程开始的时间
        /// </summary>
        long StartTime { get; set; }

        /// <summary>
        /// 课程结束时间
        /// </summary>
        long EndTime { get; set; }

        /// <summary>
        /// Stage 信息
        /// </summary>
        IStageInfoProto StageInfo { get; set; }

        /// <summary>
        /// PageState 信息
        /// </summary>
        IPageStateProto PageStateProto { get; set; }

        /// <summary>
        /// 全勤奖状态
        /// </summary>
        FullAttendanceStateProto FullAttendanceState { get; }

        /// <summary>
        /// 签到状态
        /// </summary>
        SignInStateProto SignInState { get; }

        /// <summary>
        /// 讲义信息
        /// </summary>
        IKeynoteInfoProto KeynoteInfo { get; set; }
    }
}
