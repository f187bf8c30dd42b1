/*
 * Message with no payload; receivers act on its type alone.
 */
namespace Tutor.Logic.Message
{
    public class DeviceCheckerStartTestingMicrophoneMessage : BaseMessage
    {
        public DeviceCheckerStartTestingMicrophoneMessage()
        {
        }
    }
}
