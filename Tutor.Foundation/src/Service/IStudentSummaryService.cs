/*
 * Read-only StudentSummaryVo. IUserInfoService exposes the same type as User.
 */
using Tutor.Foundation.Json;

namespace Tutor.Foundation.Service
{
    /// <summary>
    /// 让学生用户信息相关对象知道自己
    /// </summary>
    public interface IStudentSummaryService
    {
        StudentSummaryVo StudentSummary { get; }
    }
}
