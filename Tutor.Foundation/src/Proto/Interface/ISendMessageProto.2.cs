/*
 * Chat message contract with sender id, nickname and role, content, team, request id and message
 * id, all settable. BuildFromChatItem fills it from a ChatItem and ToChatItem converts the other
 * way.
 */
namespace Tutor.Foundation.Proto.Interface
{
    using Tutor.Foundation.Chat;

    public interface ISendMessageProto
    {
        int UserId { get; set; }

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
