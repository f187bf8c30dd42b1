/*
 * Message with one flag telling receivers whether to keep the saved username and password.
 */
namespace Tutor.Logic.Message
{
    public class LogoutMessage : BaseMessage
    {
        public bool KeepUsernameAndPassword { get; set; }

        public LogoutMessage()
        {
        }
    }
}
