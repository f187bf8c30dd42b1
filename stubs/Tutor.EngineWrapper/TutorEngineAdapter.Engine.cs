// Stand-in for the native live engine wrapper (not the real engine), only the members the project calls.
using System;
using System.Collections.Concurrent;
using System.Threading;
using TutorEngineAdapter.sylafen;

namespace Tutor.EngineWrapper
{
    public static partial class TutorEngineAdapter
    {
        private static int _lastMediaPlayerId;
        private static MediaPlayerEngineCallbacks _mediaPlayerCallbacks;
        private static uint _micVolume = 255;
        private static D3DRenderCallBack _d3dRenderCallBack;
        private static readonly ConcurrentDictionary<int, long> MediaPlayerPositions = new ConcurrentDictionary<int, long>();

        public static string GetEngineVersion()
        {
            return typeof(TutorEngineAdapter).Assembly.GetName().Version.ToString();
        }

        public static IntPtr CreateEngine(EngineType type)
        {
            return NewHandle();
        }

        public static void DestroyEngine(IntPtr engine)
        {
            _engineCallbacks = null;
            _mediaPlayerCallbacks = null;
            _d3dRenderCallBack = null;
            MediaPlayerPositions.Clear();
        }

        public static void RegisterDelegates(IntPtr engine, EngineCallbacks callbacks, D3DRenderCallBack d3dRenderCallBack)
        {
            _engineCallbacks = callbacks;
            _d3dRenderCallBack = d3dRenderCallBack;
        }

        public static void RegisterMediaPlayerDelegates(IntPtr engine, MediaPlayerEngineCallbacks callbacks)
        {
            _mediaPlayerCallbacks = callbacks;
        }

        public static void Connect(IntPtr engine, TicketWpf ticket, IntPtr liveClient)
        {
            Connect(engine, ticket, true);
        }

        public static void OpenReplayMedia(IntPtr engine)
        {
        }

        public static void SetupVideoRenderWindow(IntPtr engine, bool enable, IntPtr receiveWindow, IntPtr sendWindow)
        {
        }

        public static void AddLogo(IntPtr engine, string small, string medium, string large, int position, double paddingX, double paddingY)
        {
        }

        public static void VideoStartCapture(IntPtr engine)
        {
        }

        public static void VideoStopCapture(IntPtr engine)
        {
        }

        public static void VideoStartSend(IntPtr engine, StreamType type)
        {
        }

        public static void VideoStopSend(IntPtr engine, StreamType type)
        {
        }

        public static void VideoStartReceive(IntPtr engine, int userId, StreamType type)
        {
        }

        public static void VideoStopReceive(IntPtr engine, int userId, StreamType type)
        {
        }

        public static void VideoStartPlay(IntPtr engine, int userId, StreamType type)
        {
        }

        public static void VideoStopPlay(IntPtr engine, int userId, StreamType type)
        {
        }

        public static void AudioStartSend(IntPtr engine, bool flag)
        {
        }

        public static void AudioStopSend(IntPtr engine)
        {
        }

        public static void AudioStartReceive(IntPtr engine, int userId, bool flag)
        {
        }

        public static void AudioStopReceive(IntPtr engine, int userId)
        {
        }

        public static void AudioStartPlay(IntPtr engine, int userId, bool flag)
        {
        }

        public static void AudioStopPlay(IntPtr engine, int userId)
        {
        }

        public static void SetMicMute(IntPtr engine, bool enable)
        {
        }

        public static void StartScreenShare(IntPtr engine)
        {
        }

        public static void StopScreenShare(IntPtr engine)
        {
        }

        public static void GetSpeechOutputLevel(IntPtr engine, int userId, ref uint level)
        {
            level = 0;
        }

        public static void GetSpeechInputLevel(IntPtr engine, ref uint level)
        {
            level = 0;
        }

        public static void SetAgcStatus(IntPtr engine, bool enable)
        {
        }

        public static int GetNumberOfCaptureDevices(IntPtr engine)
        {
            return 0;
        }

        public static int GetCaptureDeviceName(IntPtr engine, int index, out string name, out string id)
        {
            name = null;
            id = null;
            return -1;
        }

        public static int SetCaptureDeviceGuid(IntPtr engine, string id)
        {
            return -1;
        }

        public static int GetNumOfRecordingDevices(IntPtr engine, ref int count)
        {
            count = 0;
            return 0;
        }

        public static int GetRecordingDeviceName(IntPtr engine, int index, out string name, out string id)
        {
            name = null;
            id = null;
            return -1;
        }

        public static int SetRecordingDeviceGuid(IntPtr engine, string id)
        {
            return -1;
        }

        public static int SetDefaultRecordingDevice(IntPtr engine)
        {
            return 0;
        }

        public static int GetNumOfPlayoutDevices(IntPtr engine, ref int count)
        {
            count = 0;
            return 0;
        }

        public static int GetPlayoutDeviceName(IntPtr engine, int index, out string name, out string id)
        {
            name = null;
            id = null;
            return -1;
        }

        public static int SetPlayoutDeviceGuid(IntPtr engine, string id)
        {
            return -1;
        }

        public static int SetDefaultPlayoutDevice(IntPtr engine)
        {
            return 0;
        }

        public static int PrepareAsync(IntPtr engine, string fileName, ref int id, bool sendout, bool localPlayout, bool isVideo)
        {
            id = Interlocked.Increment(ref _lastMediaPlayerId);
            MediaPlayerPositions[id] = 0;
            _mediaPlayerCallbacks?.OnPrepared?.Invoke(id);
            return 0;
        }

        public static void SetLooping(IntPtr engine, int id, bool loop)
        {
        }

        public static void StartMediaPlayer(IntPtr engine, int id)
        {
        }

        public static void PauseMediaPlayer(IntPtr engine, int id)
        {
        }

        public static void SeekTo(IntPtr engine, int id, long msec, long seekId)
        {
            MediaPlayerPositions[id] = msec;
            _mediaPlayerCallbacks?.OnSeekComplete?.Invoke(id, seekId);
        }

        public static void DestroyMediaPlayer(IntPtr engine, int id, bool isVideo)
        {
            MediaPlayerPositions.TryRemove(id, out _);
        }

        public static long GetDurationMs(IntPtr engine, int id)
        {
            return 0;
        }

        public static long GetCurrentPositionMs(IntPtr engine, int id)
        {
            return MediaPlayerPositions.TryGetValue(id, out var position) ? position : 0;
        }

        public static void SetStreamInfo(IntPtr engine, IntPtr stream, int length)
        {
        }

        /// <summary>
        /// The replay packets handed to the engine, in arrival order: payload and kind.
        /// </summary>
        public static ConcurrentQueue<Tuple<byte[], PacketInfo>> ReceivedPackets { get; } = new ConcurrentQueue<Tuple<byte[], PacketInfo>>();

        public static void ReceivePacket(IntPtr engine, Packet packet, PacketInfo info)
        {
            var payload = new byte[packet.size];
            System.Runtime.InteropServices.Marshal.Copy(packet.data, payload, 0, payload.Length);
            ReceivedPackets.Enqueue(Tuple.Create(payload, info));
        }

        public static void RequestReset(IntPtr engine)
        {
        }

        public static void ConfirmReset(IntPtr engine)
        {
        }

        public static void SetReplayVoiceAdjustParameters(IntPtr engine, int userId, AudioSpatialPosition position)
        {
        }

        public static void SetRxVoiceAdjustParameters(IntPtr engine, int userId, AudioSpatialPosition position)
        {
        }

        public static void StartPlayingBell(IntPtr engine, string filePath, ref uint id)
        {
            id = (uint)Interlocked.Increment(ref _lastMediaPlayerId);
            _engineCallbacks?.OnBellCompletion?.Invoke((int)id);
        }

        public static void GetMicVolume(IntPtr engine, ref uint volume)
        {
            volume = _micVolume;
        }

        public static void SetMicVolume(IntPtr engine, uint volume)
        {
            _micVolume = volume;
        }

        public static int StartTestCamera(IntPtr engine, string deviceId)
        {
            return -1;
        }

        public static void StopTestCamera(IntPtr engine)
        {
        }

        public static void StartTestMicrophone(IntPtr engine)
        {
        }

        public static void StopTestMicrophone(IntPtr engine)
        {
        }

        public static int StartPlayingFileLocally(IntPtr engine, string filePath, bool loop)
        {
            return 0;
        }

        public static void StopPlayingFileLocally(IntPtr engine)
        {
        }

        public static int StartRecordingMicrophone(IntPtr engine, MicrophoneRecordingCallback callback)
        {
            return -1;
        }

        public static void StopRecordingMicrophone(IntPtr engine, ref RecordingMicrophoneInfo info)
        {
            info = default(RecordingMicrophoneInfo);
        }
    }
}
