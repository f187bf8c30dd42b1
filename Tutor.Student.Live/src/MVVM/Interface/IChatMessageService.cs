/*
 * Contract for sending a chat item either as a text message or as an image.
 */
using Tutor.Foundation.Chat;

namespace Tutor.Student.MVVM.Interface
{
    public interface IChatMessageService
    {
        void SendChatMessage(ChatItem chatItem);
        void SendImageMessage(ChatItem chatItem);
    }
}
