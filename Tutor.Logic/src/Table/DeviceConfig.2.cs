/*
 * Holds one Device record in memory with the chosen speaker, camera and microphone ids and the
 * microphone auto-volume flag. The static constructor loads it from the global store. The setters
 * change only this in-memory copy and never call Save. Callers must call Save to write it back.
 */
using Tutor.Foundation.Json;
using Tutor.Logic.Storage;

namespace Tutor.Logic.Table
{
    public static class DeviceConfig
    {
        private static object _lock;

        public static string SpeakerId { get { return Device.SpeakerId; } }
        public static string CameraId { get { return Device.CameraId; } }
        public static string MicphoneId { get { return Device.MicphoneId; } }
        public static bool MicAutoVolume { get { return Device.MicAutoVolume; } }

        private static Device Device { get; set; }

        static DeviceConfig()
        {
            _lock = new object();
            // Runs after _lock is set, so Save always has a lock object.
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
            // On first run there is no stored record, so a default Device is used.
            Device = StorageHelper.Global.GetOne<Device>() ?? new Device();
        }

        public static void Save()
        {
            // Only the write is locked; the setters are not.
            lock (_lock)
            {
                StorageHelper.Global.PutOne(Device);
            }
        }
    }
}
