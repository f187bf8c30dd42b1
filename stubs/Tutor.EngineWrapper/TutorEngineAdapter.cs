// Stand-in for the native live engine wrapper (not the real engine), only the members the project calls.
using System;
using System.Runtime.InteropServices;
using System.Threading;
using TutorEngineAdapter.sylafen;

namespace Tutor.EngineWrapper
{
    public static partial class TutorEngineAdapter
    {
        private static long _lastHandle;
        private static LiveClientConfig _liveClientConfig;
        private static MeasurerCallback _measurerCallback;
        private static CommandClientCallbacks _commandClientCallbacks;
        private static EngineCallbacks _engineCallbacks;
        private static EngineStorageCallbacks _storageCallbacks;
        private static uint _speakerVolume = 255;

        private static IntPtr NewHandle()
        {
            return new IntPtr(Interlocked.Increment(ref _lastHandle));
        }

        public static IntPtr CreateLiveClient(LiveClientConfig config)
        {
            _liveClientConfig = config;
            return NewHandle();
        }

        public static void DestroyLiveClient(IntPtr liveClient)
        {
            _liveClientConfig = default(LiveClientConfig);
        }

        public static IntPtr CreateMeasurer(IntPtr liveClient, MeasurerConfigWpf config)
        {
            return NewHandle();
        }

        public static void MeasurerStart(IntPtr measurer, MeasurerCallback callback)
        {
            _measurerCallback = callback;
        }

        public static void MeasurerStop(IntPtr measurer)
        {
            _measurerCallback = default(MeasurerCallback);
        }

        public static void DestroyMeasurer(IntPtr liveClient, IntPtr measurer)
        {
        }

        public static IntPtr CreateCommandClient(IntPtr liveClient, CommandClientConfig config)
        {
            return NewHandle();
        }

        public static void StartCommandClient(IntPtr commandClient, CommandClientCallbacks callbacks)
        {
            _commandClientCallbacks = callbacks;
            callbacks?.OnConnecting?.Invoke();
            callbacks?.OnConnected?.Invoke();
        }

        public static void StopCommandClient(IntPtr commandClient)
        {
            _commandClientCallbacks = null;
        }

        public static void DestroyCommandClient(IntPtr liveClient, IntPtr commandClient)
        {
        }

        public static byte[] LastSentUserData { get; private set; }

        /// <summary>
        /// Hands bytes to the started command client as the room server's user data (for tests).
        /// </summary>
        public static void ReceiveUserData(byte[] data)
        {
            var buf = Marshal.AllocHGlobal(data.Length);
            try
            {
                Marshal.Copy(data, 0, buf, data.Length);
                _commandClientCallbacks?.OnUserData?.Invoke(new CppBytes { buf = buf, len = data.Length });
            }
            finally
            {
                Marshal.FreeHGlobal(buf);
            }
        }

        public static void CommandClientSendUserData(IntPtr commandClient, CppBytes data)
        {
            LastSentUserData = data.ToBytes();
        }

        public static void RegisterDelegates(IntPtr engine, EngineCallbacks callbacks)
        {
            _engineCallbacks = callbacks;
        }

        public static TicketWpf LastTicket { get; private set; }

        public static void Connect(IntPtr engine, TicketWpf ticket, bool flag)
        {
            LastTicket = ticket;
            var callbacks = _engineCallbacks;
            callbacks?.OnTcpConnecting?.Invoke();
            callbacks?.OnTcpConnected?.Invoke();
            callbacks?.OnUdpConnecting?.Invoke();
            callbacks?.OnUdpConnected?.Invoke();
            callbacks?.OnConnected?.Invoke();
        }

        public static void RegisterStoragelegates(IntPtr engine, EngineStorageCallbacks callbacks)
        {
            _storageCallbacks = callbacks;
        }

        public static void OpenReplayMedia(IntPtr engine, int episodeId, bool flag)
        {
        }

        public static void Play(IntPtr engine, long npt = 0)
        {
        }

        public static void Pause(IntPtr engine)
        {
        }

        public static void Seek(IntPtr engine, long npt)
        {
        }

        public static void SetPlaySpeed(IntPtr engine, float speed)
        {
        }

        public static long GetCurrentNpt(IntPtr engine)
        {
            return 0;
        }

        public static void StartPlayingBell(IntPtr engine, string filePath)
        {
        }

        public static void GetSpeakerVolume(IntPtr engine, ref uint volume)
        {
            volume = _speakerVolume;
        }

        public static void SetSpeakerVolume(IntPtr engine, uint volume)
        {
            _speakerVolume = volume;
        }

        public static int GetRenderId(int userId, StreamType type)
        {
            return -1;
        }

        public static bool GetNeedSoftwareFallback(int renderId)
        {
            return false;
        }

        public static void SetSize(int renderId, uint width, uint height)
        {
        }

        public static bool IsFrameUpdated(int renderId)
        {
            return false;
        }

        public static void GetRawBufferNoRef(int renderId, out IntPtr buffer)
        {
            buffer = IntPtr.Zero;
        }

        public static void UnlockRawBuffer(int renderId)
        {
        }

        public static void RenderOffFrame(int renderId)
        {
        }

        public static int CheckDeviceStatus(int renderId)
        {
            return 0;
        }

        public static void ResetDevice(int renderId)
        {
        }

        public static void GetBackBufferNoRef(int renderId, out IntPtr surface)
        {
            surface = IntPtr.Zero;
        }

        public static void Render(int renderId)
        {
        }
    }
}
