/*
 * Kinds of replay data chunk, where each stream type pairs a DataChunkTypePrefix with a
 * Description name.
 */
using System.ComponentModel;
using Tutor.Foundation.Util;

namespace Tutor.Student.Replay
{
    public enum ReplayDataChunkType
    {
        /// <summary>
        /// The two negative values carry neither attribute, so an attribute lookup finds none for
        /// them.
        /// </summary>
        ConfirmSeek = -2,

        End = -1,

        [DataChunkTypePrefix("replay_audio_rtp_chunk"), Description("audio-rtp-chunks")]
        AudioRtp = 0, 

        [DataChunkTypePrefix("replay_audio_rtcp_chunk"), Description("audio-rtcp-chunks")]
        AudioRtcp = 1,

        [DataChunkTypePrefix("replay_video_rtp_chunk"), Description("video-rtp-chunks")]
        VideoRtp = 2,

        [DataChunkTypePrefix("replay_video_rtcp_chunk"), Description("video-rtcp-chunks")]
        VideoRtcp = 3,

        [DataChunkTypePrefix("replay_cmd_chunk"), Description("user-data-chunks")]
        UserData = 4,
    }
}
