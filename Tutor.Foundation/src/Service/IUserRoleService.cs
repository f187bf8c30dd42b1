/*
 * The current user's role as a UserType, plus four role flags. Each flag is a separate member, so
 * how it relates to UserRole depends on the implementation.
 */
using Tutor.Foundation.Json;

namespace Tutor.Foundation.Service
{
    public interface IUserRoleService
    {
        UserType UserRole { get; }

        /// <summary>
        /// 是否是老师
        /// </summary>
        bool IsTeacher { get; }

        /// <summary>
        /// 是否是管理员
        /// </summary>
        bool IsAdmin { get; }

        /// <summary>
        /// 是否是顾问
        /// </summary>
        bool IsMentor { get; }

        /// <summary>
        /// 是否是助教
        /// </summary>
        bool IsAssist { get; }
    }
}
