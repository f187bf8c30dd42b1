/*
 * Lists the engine event kinds: device changes, loading status, TCP and UDP connection progress,
 * quality and statistics reports, media info and sync, AV service status, and simulated-room start
 * and finish.
 */
using Newtonsoft.Json;
using Tutor.Foundation.Json;
namespace Tutor.Logic.Message
{
    //Engine -> Wrapper -> AppLogic 引擎消息类型定义
    public enum EngineMessageType
    {
        BellPlayEnded,
        AudioInputDeviceChanged,
        AudioOutputDeviceChanged,
        VideoInputDeviceChanged,
        VideoLoadingStatus,
        ReplayLoadingStatus,

        EngineConnected,
        EngineTcpConnecting,
        EngineUdpConnecting,
        EngineTcpConnected,
        EngineUdpConnected,
        EngineQos,

        MediaInfo,

        SimulatedRoomFinished,
        SimulatedRoomStart,

        SyncMedia,

        AVServiceStatusChanged,

        EngineStatisticsUpdated,

        // The older lecture page's reconnect states, which no other member carries; nothing
        // raises them yet.
        ReconnectSlow,

        ReconnectFailed,
    }
}
