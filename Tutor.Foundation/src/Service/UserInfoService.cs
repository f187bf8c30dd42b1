/*
 * Holds the student summary given at construction, for other code to read.
 */
using Tutor.Foundation.Json;

namespace Tutor.Foundation.Service
{
    public class UserInfoService : IUserInfoService
    {
        public UserInfoService(StudentSummaryVo student)
        {
            User = student;
        }

        public StudentSummaryVo User { get; }
    }
}
