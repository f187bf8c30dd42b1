/*
 * Debug-mode flag message. Unlike the other messages, it does not derive from BaseMessage.
 */
namespace Tutor.Logic.Message
{
    public class AppStatusUpdateMessage
    {
        public bool IsDebug { get; set; }

        public AppStatusUpdateMessage()
        {
        }
    }
}
