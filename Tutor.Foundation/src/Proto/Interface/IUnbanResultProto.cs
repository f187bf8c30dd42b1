/*
 * Unban reply: Result, target UserId and TeamId. ToChatItem takes the nickname and user type from
 * the caller because the reply carries neither.
 */
using Tutor.Foundation.Chat;

namespace Tutor.Foundation.Proto.Interface
{
    public interface IUnbanResultProto
    {
        int Result { get; set; }
        /// <summary>
        /// b_userId接受者 userId
        /// </summary>
        int UserId { get; set; }

        int TeamId { get; set; }

        ChatItem ToChatItem(string nickName, int userType);
    }
}
