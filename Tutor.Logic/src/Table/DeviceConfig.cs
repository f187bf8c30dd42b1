/*
 * Keeps the chosen camera, speaker and microphone ids and the mic auto-volume flag in memory,
 * loaded once from global storage when the class is first touched. The setters change only the
 * in-memory Device, and nothing is written until Save is called.
 */
using Tutor.Foundation.Json;
using Tutor.Logic.Storage;

namespace Tutor.Logic.Table
{
    public static class DeviceConfig
    {
        private static Device Device { get; set; }

        public static string SpeakerId => Device.SpeakerId;

        public static string CameraId => Device.CameraId;

        public static string MicphoneId => Device.MicphoneId;

        public static bool MicAutoVolume => Device.MicAutoVolume;

        static DeviceConfig()
        {
            Load();
        }

        public static void SetCameraId(string id)
        {
            Device.CameraId = id;
        }

        public static void SetSpeakerId(string id)
        {
            Device.SpeakerId = id;
        }

        public static void SetMicphoneId(string id)
        {
            Device.MicphoneId = id;
        }

        public static void SetMicAutoVolume(bool autoVolume)
        {
            Device.MicAutoVolume = autoVolume;
        }

        private static void Load()
        {
            // With no stored record a new Device is used, so the getters never see a null Device.
            Device = StorageHelper.Global.GetOne<Device>() ?? new Device();
        }

        public static void Save()
        {
            StorageHelper.Global.PutOne(Device);
        }
    }
}
