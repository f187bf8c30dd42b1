/*
 * Defines one stored chat row, mapped to the "chat" table by LINQ to SQL attributes, which holds
 * both ordinary messages and ban or unban notices in the same shape. Ordinary messages use the
 * sender, content and sequence columns. Notices use IsBanInfo or IsAllBanInfo, with IsBaned or
 * IsAllBan telling a ban from its lifting. TeamId and the style and image properties carry no
 * Column attribute, so the mapping does not persist them.
 */
namespace Tutor.Foundation.Chat
{
    [System.Data.Linq.Mapping.Table(Name = "chat")]
    public class ChatItem : System.ICloneable, Tutor.Foundation.Interface.IHasId
    {
        /// <summary>
        ///     消息ID
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "id", IsPrimaryKey = true)]
        public int Id { get; set; }
        /// <summary>
        /// 发送者UserID
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "userId", CanBeNull = false)]
        public int UserId { get; set; }
        /// <summary>
        /// 发送者昵称
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "nickname")]
        public string Nickname { get; set; }
        /// <summary>
        /// 聊天内容
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "content")]
        public string Content { get; set; }
        /// <summary>
        ///  消息序号
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "requestId", CanBeNull = false)]
        public int RequestId { get; set; }
        /// <summary>
        /// lect发的消息ID。
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "messageId", CanBeNull = false)]
        public int MessageId { get; set; }
        /// <summary>
        /// 发送者角色
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "userRole", CanBeNull = false)]
        public int UserRole { get; set; }
        /// <summary>
        /// 是否为禁言信息
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "isBanInfo", CanBeNull = false)]
        public bool IsBanInfo { get; set; }
        /// <summary>
        /// true为禁言，false为解除禁言
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "isBaned", CanBeNull = false)]
        public bool IsBaned { get; set; }
        /// <summary>
        /// 操作人的昵称
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "srcNickname")]
        public string SrcNickname { get; set; }
        /// <summary>
        /// 是否为全体禁言操作的信息
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "isAllBanInfo", CanBeNull = false)]
        public bool IsAllBanInfo { get; set; }
        /// <summary>
        /// true为禁言，false为解除禁言
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "isAllBan", CanBeNull = false)]
        public bool IsAllBan { get; set; }

        /// <summary>
        /// 小组ID
        /// </summary>
        public int TeamId { get; set; }

        /// <summary>
        /// StyleType, RichMessageType and the three image properties are not mapped, so a row read
        /// back from the table leaves them at their defaults: 0 or null.
        /// </summary>
        public int StyleType { get; set; }

        public int RichMessageType { get; set; }

        public string ImageResourceId { get; set; }

        public int ImageWidth { get; set; }

        public int ImageHeight { get; set; }

        /// <summary>
        /// Every property is an int, bool or immutable string, so the shallow MemberwiseClone still
        /// yields a copy whose changes never reach the original.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
