/*
 * Change notifications for team sign-in info, sign-in status and sign-in avatars.
 */
namespace Tutor.Logic.Message
{
    public enum MockupMessageType
    {
        TeamSignInfoChanged = 0,
        TeamSignStatusChanged = 1,
        SignInAvatarChanged = 2,
    }
}
