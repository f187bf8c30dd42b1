/*
 * A document database stored in the file named by ChatDbName.
 */
namespace Tutor.Logic.Storage
{
    public class ChatDocumentDb : DocumentDb
    {
        private const string ChatDbName = "chatItem.db";
        public ChatDocumentDb() : base(ChatDbName)
        {
        }
    }
}
