/*
 * Current user exposed as a StudentSummaryVo, the same type IStudentSummaryService returns.
 */
namespace Tutor.Foundation.Service
{
    using Tutor.Foundation.Chat;
    using Tutor.Foundation.Json;

    public interface IUserInfoService
    {
        StudentSummaryVo User { get; }
    }
}
