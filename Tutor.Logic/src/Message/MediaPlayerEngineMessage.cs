/*
 * Message carrying a MediaPlayerEngineMessageType plus three integers (Id, What, Extra), passed
 * along without interpretation here.
 */
namespace Tutor.Logic.Message
{
    public class MediaPlayerEngineMessage : BaseMessage
    {
        public MediaPlayerEngineMessageType Type { get; set; }

        public int Id { get; set; }

        public int What { get; set; }

        public int Extra { get; set; }

        public MediaPlayerEngineMessage()
        {
        }
    }
}
