/*
 * Adapts one managed object to four engine wrapper callback objects. A subclass overrides the
 * abstract handlers. Each implicit conversion then builds a new EngineCallbacks,
 * EngineStatisticsCallbacks, CommandClientCallbacks or MediaPlayerEngineCallbacks whose delegates
 * point at that instance's overrides. The same instance can therefore be passed wherever any of
 * these types is expected. Handlers bound into more than one of them, such as the media-player
 * ones, are called from each.
 */
using Tutor.EngineWrapper;
using TutorEngineAdapter.sylafen;
using Tutor.Logic.RealTimeLog;
using System;

namespace Tutor.Logic.Live
{
    public abstract class BaseLiveEngineCallbacks
    {
        /// <summary>
        /// Several engine names differ from the handler names. OnUdpConnected maps to
        /// OnUDPConnected, OnBellPlayEnd to OnBellPlayEnded, and OnNetworkQosReceived to
        /// NetworkQosReceivedCallback. Renaming a handler means updating this mapping too.
        /// </summary>
        public static implicit operator EngineCallbacks(BaseLiveEngineCallbacks callback)
        {
            return new EngineCallbacks
            {
                OnSimulatedRoomStart = callback.OnSimulatedRoomStart,
                OnSimulatedRoomFinished = callback.OnSimulatedRoomFinished,
                OnUdpConnected = callback.OnUDPConnected,
                OnUdpConnecting = callback.OnUDPConnecting,
                OnError = callback.OnError,
                OnSyncMedia = callback.OnSyncMedia,
                OnMediaInfo = callback.OnMediaInfo,
                OnVideoKeyframeReceived = callback.OnVideoKeyframeReceived,
                OnVideoLoadingStatus = callback.OnVideoLoadingStatus,
                OnReplayLoadingStatus = callback.OnReplayLoadingStatus,
                OnEngineTrace = callback.OnEngineTrace,
                OnBellPlayEnd = callback.OnBellPlayEnded,
                OnNetworkQosReceived = callback.NetworkQosReceivedCallback,
                OnAudioInputDeviceChanged = callback.OnAudioInputDeviceChanged,
                OnAudioOutputDeviceChanged = callback.OnAudioOutputDeviceChanged,
                OnVideoInputDeviceChanged = callback.OnVideoInputDeviceChanged,
                OnAudioInputNoVoiceWarning = callback.OnAudioInputNoVoiceWarning,
                OnAVServiceStatusChanged = callback.OnAVServiceStatusChanged,
                OnBufferingUpdate = callback.OnBufferingUpdate,
                OnCompletion = callback.OnCompletion,
                OnInfo = callback.OnInfo,
                OnSeekComplete = callback.OnSeekComplete,
                OnPrepared = callback.OnPrepared,

            };
        }

        /// <summary>
        /// Binds only OnUpdateEngineStatistics, so statistics can be registered apart from the main
        /// engine callbacks.
        /// </summary>
        public static implicit operator EngineStatisticsCallbacks(BaseLiveEngineCallbacks callback)
        {
            return new EngineStatisticsCallbacks
            {
                OnUpdateEngineStatistics = callback.OnUpdateEngineStatistics,
            };
        }

        /// <summary>
        /// Binds OnConnected to OnCommandClientConnected rather than to a handler named
        /// OnConnected, which keeps it apart from OnUDPConnected.
        /// </summary>
        public static implicit operator CommandClientCallbacks(BaseLiveEngineCallbacks callbacks)
        {
            return new CommandClientCallbacks
            {
                OnConnected = callbacks.OnCommandClientConnected,
                OnConnecting = callbacks.OnConnecting,
                OnDisconnected = callbacks.OnDisconnected,
                OnReconnecting = callbacks.OnReconnecting,
                OnUserData = callbacks.OnUserData,
            };
        }

        public static implicit operator MediaPlayerEngineCallbacks(BaseLiveEngineCallbacks callbacks)
        {
            return new MediaPlayerEngineCallbacks
            {
                OnBufferingUpdate = callbacks.OnBufferingUpdate,
                OnCompletion = callbacks.OnCompletion,
                OnError = callbacks.OnError,
                OnInfo = callbacks.OnInfo,
                OnSeekComplete = callbacks.OnSeekComplete,
                OnPrepared = callbacks.OnPrepared,
            };
        }

        /// <summary>
        /// Receives a native pointer and its byte length rather than a managed array; any reading
        /// or copying of that data is left to the override.
        /// </summary>
        public abstract void OnSimulatedRoomStart(IntPtr data, int dataLength);
        public abstract void OnSimulatedRoomFinished();
        public abstract void OnUDPConnected();
        public abstract void OnUDPConnecting();
        public abstract void OnError(int code, int subCode);
        public abstract void OnSyncMedia();
        public abstract void OnMediaInfo(MediaInfo media);
        public abstract void OnVideoKeyframeReceived(int senderUserId, StreamType type);
        public abstract void OnVideoLoadingStatus(int userId);
        public abstract void OnReplayLoadingStatus(bool isLoading);
        public abstract void OnEngineTrace(string log, EngineLogLevel level);
        public abstract void OnBellPlayEnded(int id);
        public abstract void NetworkQosReceivedCallback(NetworkQos networkQos, int userNumber);
        public abstract void OnAudioInputDeviceChanged(int currentDeviceNumber);
        public abstract void OnAudioOutputDeviceChanged(int currentDeviceNumber);
        public abstract void OnVideoInputDeviceChanged(int currentDeviceNumber);
        public abstract void OnAudioInputNoVoiceWarning();
        public abstract void OnAVServiceStatusChanged(int userId, AudioVideoType avType, ServiceStatus status);

        //MediaPlayer Related

        public abstract void OnBufferingUpdate(int percent);
        public abstract void OnCompletion();
        public abstract void OnInfo(int what, int extra);
        public abstract void OnSeekComplete();
        public abstract void OnPrepared();

        public abstract void OnUpdateEngineStatistics(string statistics);

        //Main Channel Related
        public abstract void OnUserData(CppBytes data);

        public abstract void OnConnecting();
        public abstract void OnCommandClientConnected();

        public abstract void OnReconnecting(CppString reason);

        public abstract void OnDisconnected(DisconnectCode code, int subCode, CppString errorMsg);

        /// <summary>
        /// OnBufferingUpdate, OnCompletion, OnError, OnInfo, OnSeekComplete and OnPrepared each
        /// exist with and without a leading id. In every conversion above, the compiler binds the
        /// overload whose parameters match the target delegate's signature, so those delegate types
        /// decide which variant is called.
        /// </summary>
        public abstract void OnBufferingUpdate(int id, int percent);
        public abstract void OnCompletion(int id);
        public abstract void OnError(int id, int what, int extra);
        public abstract void OnInfo(int id, int what, int extra);
        public abstract void OnSeekComplete(int id);
        public abstract void OnPrepared(int id);
    }
}
