/*
 * Stores incoming chat and ban events as ChatItem rows, one method per protocol message. Lecture
 * and tutor SendMessageProto messages become ordinary rows with both ban flags false. BanProto and
 * UnbanProto become notice rows: IsBanInfo is true and IsBaned separates a ban from its lifting.
 * Each insert passes "Id", the name of the row's primary-key property.
 */
using Tutor.Foundation.Proto;
using Tutor.Foundation.Chat;
using Tutor.Logic.Sqlite;
using LectureProto = Tutor.Foundation.Proto.LargeProto;
using TutorProto = Tutor.Foundation.Proto.TutorProto;

namespace Tutor.Logic.Chat
{
    public static class ChatHelper
    {
        public static void AddChatMessage(LectureProto.SendMessageProto proto)
        {
            DbHelper.Insert(new ChatItem
            {
                UserId = proto.UserId,
                Nickname = proto.Nickname,
                Content = proto.Content,
                RequestId = proto.RequestId,
                MessageId = proto.MessageId,
                UserRole = proto.UserRole,
                SrcNickname = string.Empty,
                IsBanInfo = false,
                IsBaned = false
            }, "Id");
        }
        /// <summary>
        /// The tutor message carries no nickname or role, so Nickname is stored as an empty string
        /// and UserRole stays 0.
        /// </summary>
        public static void AddChatMessage(TutorProto.SendMessageProto proto)
        {
            DbHelper.Insert(new ChatItem
            {
                UserId = proto.UserId,
                Nickname = string.Empty,
                Content = proto.Content,
                RequestId = proto.RequestId,
                MessageId = proto.MessageId,
                SrcNickname = string.Empty,
                IsBanInfo = false,
                IsBaned = false
            }, "Id");
        }
        /// <summary>
        /// UserRole and SrcNickname come from the proto's Src fields, so here they describe whoever
        /// issued the ban, not the user in UserId. RequestId and MessageId stay 0.
        /// </summary>
        public static void AddBanMessage(LectureProto.BanProto proto)
        {
            DbHelper.Insert(new ChatItem
            {
                UserId = proto.UserId,
                Nickname = proto.Nickname,
                Content = string.Empty,
                UserRole = proto.SrcUserRole,
                SrcNickname = proto.SrcNickname,
                IsBanInfo = true,
                IsBaned = true
            }, "Id");
        }
        /// <summary>
        /// Same shape as the ban notice, with IsBaned false to mark the ban as lifted.
        /// </summary>
        public static void AddUnBanMessage(LectureProto.UnbanProto proto)
        {
            DbHelper.Insert(new ChatItem
            {
                UserId = proto.UserId,
                Nickname = proto.Nickname,
                Content = string.Empty,
                UserRole = proto.SrcUserRole,
                SrcNickname = proto.SrcNickname,
                IsBanInfo = true,
                IsBaned = false
            }, "Id");
        }
    }
}
