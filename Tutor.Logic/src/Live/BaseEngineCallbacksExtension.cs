/*
 * Turns a BaseLiveEngineCallbacks object into the engine's EngineCallbacks record by binding each
 * of its handlers to the matching engine delegate type. The result is the record that
 * ConcurrentEngineTuple.RegisterDelegates takes and stores in a field. Holding that record keeps
 * the delegates reachable, and through them the handler object.
 */
using Tutor.Foundation.Data.Engine;
using TutorEngineAdapter.sylafen;

namespace Tutor.Logic.Live
{
    public static class BaseEngineCallbacksExtension
    {
        /// <summary>
        /// Wraps each base-class method in the engine's delegate type. The engine may call these
        /// later, so the returned object must be kept alive for as long as the engine runs;
        /// otherwise the delegates can be collected.
        /// </summary>
        public static EngineCallbacks CopyToLiveEngineCallbacks(this BaseLiveEngineCallbacks callback)
        {
            // Each delegate is bound to an instance method of callback, so holding the record also
            // holds callback. Most engine fields share the handler's name, with these exceptions:
            // OnBellPlayEnd binds OnBellPlayEnded, the TCP and UDP fields bind the upper-case
            // OnTCP and OnUDP handlers, and OnNetworkQosReceived binds the handler named
            // NetworkQosReceivedCallback.
            var ec = new EngineCallbacks()
            {
                OnUserData = new UserDataCallback(callback.OnUserData),
                OnSimulatedRoomStart = new SimulatedRoomStartCallback(callback.OnSimulatedRoomStart),
                OnSimulatedRoomFinished = new SimulatedRoomFinishedCallback(callback.OnSimulatedRoomFinished),
                // 激活引擎通知
                OnConnected = new ConnectedCallback(callback.OnConnected),

               
                // tcp连接建立通知
                OnTcpConnected = new TcpConnectedCallback(callback.OnTCPConnected),

                // tcp正在建立连接通知
                OnTcpConnecting = new TcpConnectingCallback(callback.OnTCPConnecting),

                // udp连接建立通知
                OnUdpConnected = new UdpConnectedCallback(callback.OnUDPConnected),

                // udp正在建立连接通知
                OnUdpConnecting = new UdpConnectingCallback(callback.OnUDPConnecting),

                // 引擎执行错误通知
                OnError = new ErrorCallback(callback.OnError),

                // 回放中媒体进度通知
                OnSyncMedia = new SyncMediaCallback(callback.OnSyncMedia),

                OnMediaInfo = new MediaInfoCallback(callback.OnMediaInfo),

                OnVideoKeyframeReceived = new VideoKeyframeReceivedCallback(callback.OnVideoKeyframeReceived),

                // 音视频加载状态通知
                OnVideoLoadingStatus = new VideoLoadingStatusCallback(callback.OnVideoLoadingStatus),

                OnReplayLoadingStatus = new ReplayLoadingStatusCallback(callback.OnReplayLoadingStatus),

                // 引擎日志通知
                OnEngineTrace = new EngineTraceCallback(callback.OnEngineTrace),

                OnBellPlayEnd = new BellPlayEndCallback(callback.OnBellPlayEnded),

                OnNetworkQosReceived = new NetworkQosReceivedCallback(callback.NetworkQosReceivedCallback),

                OnAudioInputDeviceChanged = new AudioInputDeviceChangedCallback(callback.OnAudioInputDeviceChanged),
                OnAudioOutputDeviceChanged = new AudioOutputDeviceChangedCallback(callback.OnAudioOutputDeviceChanged),
                OnVideoInputDeviceChanged = new VideoInputDeviceChangedCallback(callback.OnVideoInputDeviceChanged),

                OnAudioInputNoVoiceWarning = new AudioInputNoVoiceWarningCallback(callback.OnAudioInputNoVoiceWarning),

                OnRoomServerTestResult = new RoomServerTestResultCallback(callback.OnRoomServerTestResult),
                OnAudioEdgeServerTestResult = new AudioEdgeServerTestResultCallback(callback.OnAudioEdgeServerTestResult),
                OnVideoEdgeServerTestResult = new VideoEdgeServerTestResultCallback(callback.OnVideoEdgeServerTestResult)
            };
            // A new record is built on every call, so two calls give two separate sets of
            // delegates; only the set handed to the engine has to stay referenced.
            return ec;
        }
    }
}
