/*
 * Read-only access to a student summary value object.
 */
namespace Tutor.Foundation.Service
{
    using Tutor.Foundation.Json;

    public interface IStudentSummaryService
    {
        StudentSummaryVo StudentSummary { get; }
    }
}
