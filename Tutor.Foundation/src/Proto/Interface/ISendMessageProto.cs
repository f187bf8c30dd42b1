/*
 * Chat message payload with sender, content, request and message ids, role and team.
 * BuildFromChatItem fills it from a ChatItem, and ToChatItem builds one back.
 */
using Tutor.Foundation.Chat;

namespace Tutor.Foundation.Proto.Interface
{
    public interface ISendMessageProto
    {
        /// <summary>
        /// requesterUserId, 操作者 userid
        /// </summary>
        int UserId { get; set; }
        /// <summary>
        /// requesterUser 的 nickname
        /// </summary>
        string Nickname { get; set; }

        string Content { get; set; }

        int RequestId { get; set; }

        int MessageId { get; set; }

        int UserRole { get; set; }

        int TeamId { get; set; }


        void BuildFromChatItem(ChatItem item);

        ChatItem ToChatItem();
    }
}
