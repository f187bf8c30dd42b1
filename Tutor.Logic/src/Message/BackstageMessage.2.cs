/*
 * Message carrying a single OnBackstage flag, derived from BaseMessage.
 */
namespace Tutor.Logic.Message
{
    public class BackstageMessage : BaseMessage
    {
        public bool OnBackstage { get; set; }

        public BackstageMessage()
        {
        }
    }
}
