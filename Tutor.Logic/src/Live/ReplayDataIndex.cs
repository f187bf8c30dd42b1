/*
 * Numbers the replay streams 0 to 4; the number is sent in replay data URLs.
 */
namespace Tutor.Logic.Live
{
    internal enum ReplayDataIndex
    {
        DataAudioRtp = 0,
        DataAudioRtcp,
        DataVideoRtp,
        DataVideoRtcp,
        DataCmd
    }
}
