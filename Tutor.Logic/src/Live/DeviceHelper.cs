/*
 * The device choices of the older engine units: the camera, microphone and speaker ids and the
 * mic auto-volume flag kept by DeviceConfig.
 */
using Tutor.Foundation.Json;
using Tutor.Logic.Table;

namespace Tutor.Foundation.XML
{
    public class DeviceHelper
    {
        public Device Device { get; } = new Device
        {
            CameraId = DeviceConfig.CameraId,
            MicphoneId = DeviceConfig.MicphoneId,
            SpeakerId = DeviceConfig.SpeakerId,
            MicAutoVolume = DeviceConfig.MicAutoVolume
        };
    }
}
