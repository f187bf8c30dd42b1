/*
 * Unban message contract with the same members as IBanProto: target and source users, source role,
 * team, and a ToChatItem conversion.
 */
namespace Tutor.Foundation.Proto.Interface
{
    using Tutor.Foundation.Chat;

    public interface IUnbanProto
    {
        int UserId { get; set; }

        string Nickname { get; set; }

        int SrcUserId { get; set; }

        string SrcNickname { get; set; }

        int SrcUserRole { get; set; }

        int TeamId { get; set; }

        ChatItem ToChatItem();
    }
}
