/*
 * Roles a chat participant can have, with fixed numeric values starting at 1.
 */
namespace Tutor.Student.MVVM.Model
{
    public enum ChatUserRole
    {
        UserTeacher = 1,
        UserStudent = 2,
        UserAdmin = 3,
        UserAssistant = 4,
        UserLdap = 5,
        UserMentor = 6,
    }
}
