/*
 * Unban result mirroring IBanResultProto; ToChatItem takes the nickname and user type from the
 * caller.
 */
namespace Tutor.Foundation.Proto.Interface
{
    using Tutor.Foundation.Chat;

    public interface IUnbanResultProto
    {
        int Result { get; set; }

        int UserId { get; set; }

        int TeamId { get; set; }

        ChatItem ToChatItem(string nickName, int userType);
    }
}
