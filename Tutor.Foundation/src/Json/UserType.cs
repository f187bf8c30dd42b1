/*
 * Role of a user in a room. The numbers are the user role codes that room messages carry.
 */
namespace Tutor.Foundation.Json
{
    public enum UserType
    {
        Unknown = 0,
        Teacher = 1,
        Student = 2,
        Admin = 3,
        Assistant = 4,
        Mentor = 6,
        AssistantTeacher,
        AssistMentor,
        WecomMentor,
        Tutor,
        Examiner,
        Observer,
        TA,
        Tutee,
        MultiUser,
        TYPE_WEB_STU_FE,
        // The role the client gives its own system lines in the chat (MemberType.SYSTEM).
        System = 100
    }
}
