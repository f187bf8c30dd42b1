/*
 * Message carrying whether the app runs in debug mode; it does not derive from BaseMessage.
 */
namespace Tutor.Logic.Message
{
    public class AppStatusUpdateMessage
    {
        public bool IsDebug { get; set; }
    }
}
