/*
 * Message carrying only a DeviceSettingsMessageType value for receivers to switch on.
 */
namespace Tutor.Logic.Message
{
    public class DeviceSettingsMessage : BaseMessage
    {
        public DeviceSettingsMessageType Type { get; set; }

        public DeviceSettingsMessage()
        {
        }
    }
}
