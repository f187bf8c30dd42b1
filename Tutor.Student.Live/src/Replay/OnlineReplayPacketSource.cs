/*
 * Turns chunk requests from replay playback into parsed chunk objects, using the ReplayDataAgent
 * it is handed (the replay entry's, which also prefetches) to fetch bytes from the local cache or
 * the network. A chunk can be requested by index, which also pulls the following chunk into the
 * cache, or by a play time, which is mapped to an index first. Both routes parse the four media
 * types into ReplayMediaDataChunk and chat data into ReplayUserDataChunk.
 */
using System.Collections.Generic;
using Tutor.Foundation.Json;

namespace Tutor.Student.Replay
{
    public class OnlineReplayPacketSource : AbsReplayPacketSource
    {
        private readonly ReplayDataAgent _replayDataAgent;

        public OnlineReplayPacketSource(EpisodeReplayInfoVo replayInfo, List<ReplayDataChunkType> types, ReplayDataAgent replayDataAgent)
            : base(replayInfo, types)
        {
            _replayDataAgent = replayDataAgent;
        }

        public override long GetChunkNpt(ReplayDataChunkType type, int index)
        {
            return MediaInfo.GetChunkNpt(type, index);
        }

        public override ReplayChunk GetReplayChunk(ReplayDataChunkType type, int index)
        {
            // A negative index means there is no chunk at that position, so no download is tried.
            if (index < 0)
            {
                return null;
            }

            var chunkData = _replayDataAgent.DownloadReplayChunkSync(ReplayInfo.Id, type, index);
            // Null covers both a failed download and a cached file that fails its checksum check,
            // since the agent returns only what it can read back from the cache.
            if (chunkData == null)
            {
                return null;
            }

            var nextIndex = index + 1;
            // Fetches the next chunk now and discards the bytes, which blocks this call until that
            // download ends; the bytes stay in the local cache, so the later request for index + 1
            // is a cache hit. An empty chunk or the last legal index skips this step.
            if (MediaInfo.IsLegalChunkIndex(type, nextIndex) && chunkData.Length > 0)
            {
                _replayDataAgent.DownloadReplayChunkSync(ReplayInfo.Id, type, nextIndex);
            }

            switch (type)
            {
                case ReplayDataChunkType.AudioRtcp:
                case ReplayDataChunkType.AudioRtp:
                case ReplayDataChunkType.VideoRtcp:
                case ReplayDataChunkType.VideoRtp:
                    return new ReplayMediaDataChunk(chunkData, type);
                case ReplayDataChunkType.UserData:
                    return new ReplayUserDataChunk(chunkData);
            }

            // Any other chunk type gets no parser and yields null.
            return null;
        }

        public ReplayChunk GetReplayChunk(ReplayDataChunkType type, long npt)
        {
            var chunkIndex = FindChunkIndex(type, npt);
            if (chunkIndex < 0)
            {
                return null;
            }

            // Unlike the index overload, this path does not warm the next chunk.
            var data = _replayDataAgent.DownloadReplayChunkSync(ReplayInfo.Id, type, chunkIndex);
            if (data == null)
            {
                return null;
            }

            switch (type)
            {
                case ReplayDataChunkType.AudioRtcp:
                case ReplayDataChunkType.AudioRtp:
                case ReplayDataChunkType.VideoRtcp:
                case ReplayDataChunkType.VideoRtp:
                    return new ReplayMediaDataChunk(data, type);
                case ReplayDataChunkType.UserData:
                    return new ReplayUserDataChunk(data);
            }

            return null;
        }
    }
}
