/*
 * Kinds of messages raised by the media engine. They cover device changes, loading status,
 * connection progress, quality and statistics updates, and simulated room start and finish.
 */
namespace Tutor.Logic.Message
{
    public enum EngineMessageType
    {
        BellPlayEnded = 0,
        AudioInputDeviceChanged = 1,
        AudioOutputDeviceChanged = 2,
        VideoInputDeviceChanged = 3,
        VideoLoadingStatus = 4,
        ReplayLoadingStatus = 5,
        EngineConnected = 6,
        /// <summary>
        /// TCP and UDP connection progress are reported as separate connecting and connected kinds.
        /// </summary>
        EngineTcpConnecting = 7,
        EngineUdpConnecting = 8,
        EngineTcpConnected = 9,
        EngineUdpConnected = 10,
        EngineQos = 11,
        MediaInfo = 12,
        SimulatedRoomFinished = 13,
        SimulatedRoomStart = 14,
        SyncMedia = 15,
        AVServiceStatusChanged = 16,
        EngineStatisticsUpdated = 17,
    }


}
