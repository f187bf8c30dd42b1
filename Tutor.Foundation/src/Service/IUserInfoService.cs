/*
 * Read-only User, the same StudentSummaryVo type that IStudentSummaryService returns.
 */
using Tutor.Foundation.Json;

namespace Tutor.Foundation.Service
{
    public interface IUserInfoService
    {
        StudentSummaryVo User { get; }
    }
}
