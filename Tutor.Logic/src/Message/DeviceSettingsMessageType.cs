/*
 * Which device settings changed: microphone, speaker or camera.
 */
namespace Tutor.Logic.Message
{
    public enum DeviceSettingsMessageType
    {
        MicphoneSettingsChanged = 0,
        SpeakerSettingsChanged = 1,
        CameraSettingsChanged = 2,
    }
}
