/*
 * Messages about the app's background state and device settings, including one that starts the
 * microphone test.
 */
using System;

namespace Tutor.Logic.Message
{
    public class BackstageMessage : BaseMessage 
    {
        public bool OnBackstage { get; set; } 
    }

    public class DeviceSettingsMessage:BaseMessage
    {
        public DeviceSettingsMessageType Type { get; set; }
    }

    public class DeviceCheckerStartTestingMicrophoneMessage : BaseMessage 
    {
    }
}
