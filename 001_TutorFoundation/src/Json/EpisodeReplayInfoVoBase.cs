/*
 * The replay metadata as the newer replay code reads it: the older EpisodeReplayInfoVO's fields,
 * the checksum flag under the newer spelling, and the OSS token the replay data is fetched with.
 */
namespace Tutor.Foundation.Json
{
    public class EpisodeReplayInfoVo : json.EpisodeReplayInfoVO
    {
        public int Chf => CHF;

        public ReplayDataOssToken ReplayDataOssToken { get; set; }
    }
}
