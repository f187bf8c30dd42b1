/*
 * A document database stored in the file named by ChatDbName.
 */
using LiteDB;
using Tutor.Foundation.Chat;

namespace Tutor.Logic.Storage
{
    public class ChatDocumentDb : DocumentDb
    {
        private const string ChatDbName = "chatItem.db";
        public ChatDocumentDb() : base(ChatDbName)
        {
            BsonMapper.Global.Entity<ChatItem>().Id(x => x.Id, false);
        }
    }
}
