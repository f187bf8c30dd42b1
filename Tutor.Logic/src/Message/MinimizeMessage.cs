/*
 * Message with no payload; receivers act on its type alone.
 */
namespace Tutor.Logic.Message
{
    public class MinimizeMessage : BaseMessage
    {
        public MinimizeMessage()
        {
        }
    }
}
