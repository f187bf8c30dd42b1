/*
 * Message pairing an EngineMessageType with an untyped Data payload that receivers must cast.
 */
namespace Tutor.Logic.Message
{
    public class EngineMessage : BaseMessage
    {
        public EngineMessageType Type { get; set; }

        public object Data { get; set; }

        public EngineMessage()
        {
        }
    }
}
