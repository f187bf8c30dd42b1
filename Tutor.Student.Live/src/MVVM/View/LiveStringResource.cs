/*
 * Holds the Chinese text shown by the student live-classroom views: role names, mute notices, chat
 * box placeholder text, mic-request labels, countdown and loading messages. Values are plain
 * constants; a few are composite format strings that callers fill with string.Format.
 */
namespace Tutor.Student.MVVM.View
{
    class LiveStringResource
    {
        internal const string Teacher = "老师";
        internal const string MainTeacher = "授课老师";
        internal const string Mentor = "辅导老师";
        internal const string Admin = "管理员";
        internal const string Assist = "助教";
        internal const string Ban = "禁言";
        internal const string UnBan = "解除禁言";
        /// <summary>
        /// Composite format with three placeholders, {0} to {2}; the caller supplies all three
        /// arguments in that order, and a missing one makes string.Format throw.
        /// </summary>
        internal const string BanMessage = "{0}已被{1}{2}";
        internal const string ChatWatermarkNormal = "点击输入发言内容";

        /// <summary>
        /// Placeholder variants for the chat box, one per state such as admin, muted, all muted or
        /// quiz.
        /// </summary>
        internal const string ChatWatermarkChatAreaWindow = "消息发往当前班级";
        internal const string ChatWatermarkAdmin = "管理员无法发言";
        internal const string ChatWatermarkOnBan = "你已被禁言";
        internal const string ChatWatermarkOnAllBan = "全员禁言中";
        internal const string ChatWatermarkOnExercise = "测验期间，无法发言";
        internal const string ChatTooFast = "发言太快了，请稍后再发";
        internal const string SmallChatWatermarkNormal = "输入文字参与讨论";
        internal const string SmallChatWatermarkOnExercise = "测验期间不能发言";
        internal const string SmallChatTooFast = "发言太快了，休息一下再发";
        internal const string ApplyMic = "要麦";
        internal const string CancelApplyMic = "取消";
        internal const string CancelApplyMicNew = "已要麦";
        internal const string NoStudentsApplyMic = "当前无人要麦";
        /// <summary>
        /// Takes one argument, the count of students requesting the mic.
        /// </summary>
        internal const string StudentsApplyingMic = "有{0}位同学正在要麦";
        internal const string OnMic = "老师已给麦";
        internal const string OffMic = "已下麦";
        /// <summary>
        /// Takes one argument, the minutes left before the room closes.
        /// </summary>
        internal const string RoomWouldClose = "教室将在{0}分钟后自动关闭";
        internal const string QuitExam = "确认退出考试？";
        internal const string QuitHomework = "确认退出作业？";
        internal const string KeynoteLoading = "课件加载中...";
        internal const string VideoLoading = "视频加载中...";
        internal const string Reconnecting = "教室重连中...";
        internal const string AudioConnecting = "音频加载中...";
        internal const string ReplayDataLoading = "数据加载中...";
    }
}
