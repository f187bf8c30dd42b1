/*
 * Gives chat items their own document database file, named by ChatDbName, through the DocumentDb
 * base constructor.
 */
namespace Tutor.Logic.Storage
{
    public class ChatDocumentDb : DocumentDb
    {
        private const string ChatDbName = "chatItem.db";

        public ChatDocumentDb() : base(ChatDbName) { }
    }
}
