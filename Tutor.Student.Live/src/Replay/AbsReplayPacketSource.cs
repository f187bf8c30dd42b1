/*
 * The packet source over one episode's replay info: chunk positions and counts come from the
 * decoded media info, and a subclass supplies the parsed chunk for a type and index.
 */
using System.Collections.Generic;
using Tutor.Foundation.Json;

namespace Tutor.Student.Replay
{
    public abstract class AbsReplayPacketSource : ReplayPacketSource
    {
        /// <summary>
        /// The types list is copied at construction and returned unchanged by Types.
        /// </summary>
        private readonly ReplayDataChunkType[] _types;

        /// <summary>
        /// Set to -1 when the last ReadChunkPackets found no chunk and to 0 otherwise; GetLastError
        /// returns it.
        /// </summary>
        private int _lastError;

        protected AbsReplayPacketSource(EpisodeReplayInfoVo replayInfo, List<ReplayDataChunkType> types)
        {
            ReplayInfo = replayInfo;
            // The media info is decoded once here and answers every chunk index and count query.
            MediaInfo = new ReplayMediaInfo(replayInfo.MediaInfo);
            _types = types.ToArray();
        }

        public EpisodeReplayInfoVo ReplayInfo { get; }

        public ReplayMediaInfo MediaInfo { get; }

        public abstract ReplayChunk GetReplayChunk(ReplayDataChunkType type, int index);

        public override ReplayPacket[] ReadChunkPackets(ReplayDataChunkType type, int chunkId)
        {
            var chunk = GetReplayChunk(type, chunkId);
            // A missing chunk yields -1 and a null result; a found chunk sets the error to 0
            // before its packets are read.
            _lastError = chunk == null ? -1 : 0;
            return chunk?.Read();
        }

        public override int FindChunkIndex(ReplayDataChunkType type, long npt)
        {
            // Mapping a play time to a chunk index is left entirely to the media info.
            return MediaInfo.GetChunkIndexAtNpt(type, npt);
        }

        public override int GetChunkCount(ReplayDataChunkType type)
        {
            return MediaInfo.GetChunksCount(type);
        }

        public override ReplayDataChunkType[] Types()
        {
            return _types;
        }

        public override int GetLastError()
        {
            return _lastError;
        }
    }
}
