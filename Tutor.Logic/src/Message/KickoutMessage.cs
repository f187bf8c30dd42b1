/*
 * Message with no payload; receiving it is the whole signal.
 */
namespace Tutor.Logic.Message
{
    public class KickoutMessage : BaseMessage
    {
        public KickoutMessage()
        {
        }
    }
}
