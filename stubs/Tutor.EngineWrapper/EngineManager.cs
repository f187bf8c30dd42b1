// Stand-in for the native live engine wrapper (not the real engine), only the members the project calls.
using System;
using TutorEngineAdapter.sylafen;

namespace Tutor.EngineWrapper
{
    public class EngineTuple
    {
        public EngineType Type;
        public IntPtr LiveEngine;
        public IntPtr LivePlayEngine;
        public IntPtr LiveDeviceEngine;
        public IntPtr LiveReplayEngine;
        public EngineCallbacks LiveEngineCallbacks;
        public EngineStorageCallbacks EngineStorageCallbacks;
        public object EngineCallbacksOwner;
        public object EngineStorageCallbacksOwner;
        public object CommandDispathcer;
        public int UserId;
        public int TeacherId;
    }

    public static class EngineManager
    {
        private static readonly object EngineLock = new object();
        private static EngineTuple _engine;

        public static void CreateEngine(EngineType type)
        {
            var handle = TutorEngineAdapter.CreateEngine(type);
            lock (EngineLock)
            {
                _engine = new EngineTuple
                {
                    Type = type,
                    LiveEngine = handle,
                    LivePlayEngine = handle,
                    LiveDeviceEngine = handle,
                    LiveReplayEngine = handle
                };
            }
        }

        public static EngineTuple GetEngine()
        {
            lock (EngineLock)
            {
                return _engine;
            }
        }

        public static void Destroy()
        {
            EngineTuple engine;
            lock (EngineLock)
            {
                engine = _engine;
                _engine = null;
            }
            if (engine != null)
            {
                TutorEngineAdapter.DestroyEngine(engine.LiveEngine);
            }
        }
    }

    public static class DeviceManager
    {
        public static void SetUsedCamera(IntPtr deviceEngine, string cameraId)
        {
            TutorEngineAdapter.SetCaptureDeviceGuid(deviceEngine, cameraId);
        }

        public static void SetUsedMicphone(IntPtr deviceEngine, string micphoneId)
        {
            TutorEngineAdapter.SetRecordingDeviceGuid(deviceEngine, micphoneId);
        }

        public static void SetUsedSpeaker(IntPtr deviceEngine, string speakerId)
        {
            TutorEngineAdapter.SetPlayoutDeviceGuid(deviceEngine, speakerId);
        }

        public static void SetAgcStatus(IntPtr deviceEngine, bool enable)
        {
            TutorEngineAdapter.SetAgcStatus(deviceEngine, enable);
        }
    }
}
