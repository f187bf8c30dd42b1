// Stand-in for the native live engine wrapper (not the real engine), only the members the project calls.
using System;
using System.Runtime.InteropServices;
using Tutor.EngineWrapper;

namespace TutorEngineAdapter.sylafen
{
    public delegate void UserDataCallback(CppBytes data);
    public delegate void SimulatedRoomStartCallback(IntPtr data, int dataLength);
    public delegate void SimulatedRoomFinishedCallback();
    public delegate void ConnectedCallback();
    public delegate void TcpConnectedCallback();
    public delegate void TcpConnectingCallback();
    public delegate void UdpConnectedCallback();
    public delegate void UdpConnectingCallback();
    public delegate void ErrorCallback(int code, int subCode);
    public delegate void SyncMediaCallback();
    public delegate void MediaInfoCallback(MediaInfo media);
    public delegate void VideoKeyframeReceivedCallback(int senderUserId, StreamType type);
    public delegate void VideoLoadingStatusCallback(int userId);
    public delegate void ReplayLoadingStatusCallback(bool isLoading);
    public delegate void EngineTraceCallback(string log, EngineLogLevel level);
    public delegate void BellPlayEndCallback(int id);
    public delegate void BellCompletionCallback(int id);
    public delegate void NetworkQosReceivedCallback(NetworkQos networkQos, int userNumber);
    public delegate void AudioInputDeviceChangedCallback(int currentDeviceNumber);
    public delegate void AudioOutputDeviceChangedCallback(int currentDeviceNumber);
    public delegate void VideoInputDeviceChangedCallback(int currentDeviceNumber);
    public delegate void AudioInputNoVoiceWarningCallback();
    public delegate void AVServiceStatusChangedCallback(int userId, AudioVideoType avType, ServiceStatus status);
    public delegate void RoomServerTestResultCallback(RoomServerWpf server);
    public delegate void AudioEdgeServerTestResultCallback(EdgeServerWpf server);
    public delegate void VideoEdgeServerTestResultCallback(EdgeServerWpf server);
    public delegate void BufferingUpdateCallback(int percent);
    public delegate void CompletionCallback();
    public delegate void InfoCallback(int what, int extra);
    public delegate void SeekCompleteCallback(long seekId);
    public delegate void PreparedCallback();

    [StructLayout(LayoutKind.Sequential)]
    public class EngineCallbacks
    {
        public UserDataCallback OnUserData;
        public SimulatedRoomStartCallback OnSimulatedRoomStart;
        public SimulatedRoomFinishedCallback OnSimulatedRoomFinished;
        public ConnectedCallback OnConnected;
        public TcpConnectedCallback OnTcpConnected;
        public TcpConnectingCallback OnTcpConnecting;
        public UdpConnectedCallback OnUdpConnected;
        public UdpConnectingCallback OnUdpConnecting;
        public ErrorCallback OnError;
        public SyncMediaCallback OnSyncMedia;
        public MediaInfoCallback OnMediaInfo;
        public VideoKeyframeReceivedCallback OnVideoKeyframeReceived;
        public VideoLoadingStatusCallback OnVideoLoadingStatus;
        public ReplayLoadingStatusCallback OnReplayLoadingStatus;
        public EngineTraceCallback OnEngineTrace;
        public BellPlayEndCallback OnBellPlayEnd;
        public BellCompletionCallback OnBellCompletion;
        public NetworkQosReceivedCallback OnNetworkQosReceived;
        public AudioInputDeviceChangedCallback OnAudioInputDeviceChanged;
        public AudioOutputDeviceChangedCallback OnAudioOutputDeviceChanged;
        public VideoInputDeviceChangedCallback OnVideoInputDeviceChanged;
        public AudioInputNoVoiceWarningCallback OnAudioInputNoVoiceWarning;
        public AVServiceStatusChangedCallback OnAVServiceStatusChanged;
        public RoomServerTestResultCallback OnRoomServerTestResult;
        public AudioEdgeServerTestResultCallback OnAudioEdgeServerTestResult;
        public VideoEdgeServerTestResultCallback OnVideoEdgeServerTestResult;
        public BufferingUpdateCallback OnBufferingUpdate;
        public CompletionCallback OnCompletion;
        public InfoCallback OnInfo;
        public SeekCompleteCallback OnSeekComplete;
        public PreparedCallback OnPrepared;
    }

    public delegate void UpdateEngineStatisticsCallback(string statistics);

    [StructLayout(LayoutKind.Sequential)]
    public class EngineStatisticsCallbacks
    {
        public UpdateEngineStatisticsCallback OnUpdateEngineStatistics;
    }

    public delegate void OnMediaPlayerBufferingUpdateCallback(int id, int percent);
    public delegate void OnMediaPlayerCompletionCallback(int id);
    public delegate void OnMediaPlayerErrorCallback(int id, int what, int extra);
    public delegate void OnMediaPlayerInfoCallback(int id, int what, int extra);
    public delegate void OnMediaPlayerSeekCompleteCallback(int id, long seekId);
    public delegate void OnMediaPlayerPreparedCallback(int id);

    [StructLayout(LayoutKind.Sequential)]
    public class MediaPlayerEngineCallbacks
    {
        public OnMediaPlayerBufferingUpdateCallback OnBufferingUpdate;
        public OnMediaPlayerCompletionCallback OnCompletion;
        public OnMediaPlayerErrorCallback OnError;
        public OnMediaPlayerInfoCallback OnInfo;
        public OnMediaPlayerSeekCompleteCallback OnSeekComplete;
        public OnMediaPlayerPreparedCallback OnPrepared;
    }

    public delegate int GetCallback(string key, out IntPtr data, ref int length);
    public delegate int SetCallback(string key, IntPtr data, int length);

    [StructLayout(LayoutKind.Sequential)]
    public class EngineStorageCallbacks
    {
        public GetCallback OnGetData;
        public SetCallback OnSetData;
    }

    public delegate void D3DRenderDelegate(string log);

    [StructLayout(LayoutKind.Sequential)]
    public class D3DRenderCallBack
    {
        public D3DRenderDelegate RenderDelegate;
    }
}
