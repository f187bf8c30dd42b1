/*
 * Base for handlers of the native engine's callbacks, covering the live room, devices, network
 * quality, replay, the command client and the media player. A subclass implements every member
 * once. Implicit conversions then turn it into EngineCallbacks, EngineStatisticsCallbacks,
 * CommandClientCallbacks or MediaPlayerEngineCallbacks. Each conversion builds a fresh object
 * whose delegates point at this instance's overrides. Overloads that share a name are told apart
 * by delegate type, so one set serves the engine and the id-taking set serves the media player.
 */
using TutorEngineAdapter.sylafen;
using System;
using Tutor.EngineWrapper;

namespace Tutor.Logic.Live
{
    /// <summary>
    /// 视频相关底层engine的回调
    /// </summary>
    public abstract class BaseLiveEngineCallbacks
    {
        /// <summary>
        /// Receives a native pointer and a length rather than a managed array; reading the data is
        /// left to the subclass.
        /// </summary>
        public abstract void OnSimulatedRoomStart(IntPtr data, int dataLength);

        public abstract void OnSimulatedRoomFinished();

        public abstract void OnUDPConnected();

        public abstract void OnUDPConnecting();

        /// <summary>
        /// Shares its name with the three-argument OnError further down; the delegate type in each
        /// conversion decides which one is bound.
        /// </summary>
        public abstract void OnError(int code, int subCode);

        public abstract void OnSyncMedia();

        public abstract void OnMediaInfo(MediaInfo media);

        public abstract void OnVideoKeyframeReceived(int senderUserId, StreamType type);

        public abstract void OnVideoLoadingStatus(int userId);

        public abstract void OnReplayLoadingStatus(bool isLoading);

        public abstract void OnEngineTrace(String log, EngineLogLevel level);

        public abstract void OnBellPlayEnded(int id);

        public abstract void OnBellCompletion(int id);

        // 来自engine的网络状态通知, number小于一定阈值时用烘托UI提醒
        public abstract void NetworkQosReceivedCallback(NetworkQos networkQos, int userNumber);

        public abstract void OnAudioInputDeviceChanged(int currentDeviceNumber);
        public abstract void OnAudioOutputDeviceChanged(int currentDeviceNumber);
        public abstract void OnVideoInputDeviceChanged(int currentDeviceNumber);

        public abstract void OnAudioInputNoVoiceWarning();
        /// <summary>
        /// 当每个AV的状态变成能够传输流的时候上告，即AVAILABLE或TRANSFERING
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="avType"></param>
        /// <param name="status"></param>
        public abstract void OnAVServiceStatusChanged(int userId, AudioVideoType avType, ServiceStatus status);



        // 回放接口
        public abstract void OnBufferingUpdate(int percent);

        /// <summary>
        /// These parameterless replay members have id-taking twins further down, and those twins
        /// are bound by the MediaPlayerEngineCallbacks conversion.
        /// </summary>
        public abstract void OnCompletion();

        public abstract void OnInfo(int what, int extra);

        public abstract void OnSeekComplete(long seekId);

        public abstract void OnPrepared();



        /// <summary>
        /// Bound only by the EngineStatisticsCallbacks conversion.
        /// </summary>
        public abstract void OnUpdateEngineStatistics(String statistics);

        /// <summary>
        /// These command-client members are bound by the CommandClientCallbacks conversion.
        /// </summary>
        public abstract void OnUserData(CppBytes data);

        public abstract void OnConnecting();

        public abstract void OnCommandClientConnected();

        public abstract void OnReconnecting(CppString reason);

        public abstract void OnDisconnected(DisconnectCode code, int subCode, CppString errorMsg);

        /// <summary>
        /// Engine-side connection events and server test results, bound by
        /// BaseEngineCallbacksExtension.CopyToLiveEngineCallbacks.
        /// </summary>
        public abstract void OnConnected();

        public abstract void OnTCPConnected();

        public abstract void OnTCPConnecting();

        public abstract void OnRoomServerTestResult(RoomServerWpf server);

        public abstract void OnAudioEdgeServerTestResult(EdgeServerWpf server);

        public abstract void OnVideoEdgeServerTestResult(EdgeServerWpf server);

        /// <summary>
        /// Id-taking media-player overloads, bound by the MediaPlayerEngineCallbacks conversion.
        /// </summary>
        public abstract void OnBufferingUpdate(int id, int percent);

        public abstract void OnCompletion(int id);

        public abstract void OnError(int id, int what, int extra);

        public abstract void OnInfo(int id, int what, int extra);

        public abstract void OnSeekComplete(int id, long seekId);

        public abstract void OnPrepared(int id);

        /// <summary>
        /// Each delegate constructor picks the overload whose parameters match its delegate type,
        /// so the same method name can feed both this structure and MediaPlayerEngineCallbacks.
        /// </summary>
        public static implicit operator EngineCallbacks(BaseLiveEngineCallbacks callback)
        {
            return new EngineCallbacks
            {
                OnSimulatedRoomStart = new SimulatedRoomStartCallback(callback.OnSimulatedRoomStart),
                OnSimulatedRoomFinished = new SimulatedRoomFinishedCallback(callback.OnSimulatedRoomFinished),
                OnUdpConnected = new UdpConnectedCallback(callback.OnUDPConnected),
                OnUdpConnecting = new UdpConnectingCallback(callback.OnUDPConnecting),
                OnError = new ErrorCallback(callback.OnError),

                OnSyncMedia = new SyncMediaCallback(callback.OnSyncMedia),
                OnMediaInfo = new MediaInfoCallback(callback.OnMediaInfo),
                OnVideoKeyframeReceived = new VideoKeyframeReceivedCallback(callback.OnVideoKeyframeReceived),
                OnVideoLoadingStatus = new VideoLoadingStatusCallback(callback.OnVideoLoadingStatus),
                OnReplayLoadingStatus = new ReplayLoadingStatusCallback(callback.OnReplayLoadingStatus),

                OnEngineTrace = new EngineTraceCallback(callback.OnEngineTrace),
                OnBellPlayEnd = new BellPlayEndCallback(callback.OnBellPlayEnded),
                OnBellCompletion = new BellCompletionCallback(callback.OnBellCompletion),
                OnNetworkQosReceived = new NetworkQosReceivedCallback(callback.NetworkQosReceivedCallback),
                OnAudioInputDeviceChanged = new AudioInputDeviceChangedCallback(callback.OnAudioInputDeviceChanged),
                OnAudioOutputDeviceChanged = new AudioOutputDeviceChangedCallback(callback.OnAudioOutputDeviceChanged),
                OnVideoInputDeviceChanged = new VideoInputDeviceChangedCallback(callback.OnVideoInputDeviceChanged),
                OnAudioInputNoVoiceWarning = new AudioInputNoVoiceWarningCallback(callback.OnAudioInputNoVoiceWarning),
                OnAVServiceStatusChanged = new AVServiceStatusChangedCallback(callback.OnAVServiceStatusChanged),

                OnBufferingUpdate = new BufferingUpdateCallback(callback.OnBufferingUpdate),
                OnCompletion = new CompletionCallback(callback.OnCompletion),
                OnInfo = new InfoCallback(callback.OnInfo),
                OnSeekComplete = new SeekCompleteCallback(callback.OnSeekComplete),
                OnPrepared = new PreparedCallback(callback.OnPrepared),
            };
        }

        /// <summary>
        /// Carries only the statistics callback.
        /// </summary>
        public static implicit operator EngineStatisticsCallbacks(BaseLiveEngineCallbacks callback)
        {
            return new EngineStatisticsCallbacks
            {
                OnUpdateEngineStatistics = new UpdateEngineStatisticsCallback(callback.OnUpdateEngineStatistics),
            };
        }

        /// <summary>
        /// Same shape as the conversion in BaseCommandClientCallbacks, except that OnConnected is
        /// bound to OnCommandClientConnected.
        /// </summary>
        public static implicit operator CommandClientCallbacks(BaseLiveEngineCallbacks callback)
        {
            return new CommandClientCallbacks
            {
                OnConnected = new OnConnectedCallback(callback.OnCommandClientConnected),
                OnConnecting = new OnConnectingCallback(callback.OnConnecting),
                OnDisconnected = new OnDisconnectedCallback(callback.OnDisconnected),
                OnReconnecting = new OnReconnectingCallback(callback.OnReconnecting),
                OnUserData = new OnUserDataCallback(callback.OnUserData)
            };
        }

        /// <summary>
        /// Binds the media-player overloads, which take an id as their first parameter.
        /// </summary>
        public static implicit operator MediaPlayerEngineCallbacks(BaseLiveEngineCallbacks callback)
        {
            return new MediaPlayerEngineCallbacks
            {
                OnBufferingUpdate = new OnMediaPlayerBufferingUpdateCallback(callback.OnBufferingUpdate),
                OnCompletion = new OnMediaPlayerCompletionCallback(callback.OnCompletion),
                OnError = new OnMediaPlayerErrorCallback(callback.OnError),
                OnInfo = new OnMediaPlayerInfoCallback(callback.OnInfo),
                OnSeekComplete = new OnMediaPlayerSeekCompleteCallback(callback.OnSeekComplete),
                OnPrepared = new OnMediaPlayerPreparedCallback(callback.OnPrepared),
            };
        }
    }
}
