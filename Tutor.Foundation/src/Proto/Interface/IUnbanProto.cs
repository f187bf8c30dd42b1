/*
 * Request to lift a chat ban. It has the same shape as IBanProto: the operator in UserId and
 * Nickname, the target in the Src fields, and a TeamId.
 */
using Tutor.Foundation.Chat;

namespace Tutor.Foundation.Proto.Interface
{
    public interface IUnbanProto
    {
        /// <summary>
        /// requesterUserId, 操作者 userid
        /// </summary>
        int UserId { get; set; }
        /// <summary>
        /// requesterUser 的 nickname
        /// </summary>
        string Nickname { get; set; }
        /// <summary>
        /// b_userId接受者 userId
        /// </summary>
        int SrcUserId { get; set; }
        /// <summary>
        /// b_nickname接受者 nickname
        /// </summary>
        string SrcNickname { get; set; }

        /// <summary>
        /// b_usertype接受者 用户类型
        /// </summary>
        int SrcUserRole { get; set; }

        int TeamId { get; set; }

        /// <summary>
        /// Takes no arguments because both users' ids and names travel in the request, unlike
        /// IUnbanResultProto.ToChatItem.
        /// </summary>
        ChatItem ToChatItem();
    }
}
