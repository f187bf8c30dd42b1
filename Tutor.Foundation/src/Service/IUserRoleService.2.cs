/*
 * Role checks for admin, assist, mentor and teacher, plus the UserType value.
 */
namespace Tutor.Foundation.Service
{
    using Tutor.Foundation.Json;

    public interface IUserRoleService
    {
        bool IsAdmin { get; }

        bool IsAssist { get; }

        bool IsMentor { get; }

        bool IsTeacher { get; }

        UserType UserRole { get; }
    }
}
