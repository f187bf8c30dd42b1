/*
 * Abstract chunked packet source for each data type. It reads a chunk by id, finds the chunk for
 * an npt, counts chunks, gives a chunk's npt, lists the types and reports the last error code.
 */
using Tutor.Foundation.Json;

namespace Tutor.Student.Replay
{
    public abstract class ReplayPacketSource
    {
        public abstract ReplayPacket[] ReadChunkPackets(ReplayDataChunkType type, int chunkId);
        public abstract int FindChunkIndex(ReplayDataChunkType type, long npt);
        public abstract int GetChunkCount(ReplayDataChunkType type);
        public abstract long GetChunkNpt(ReplayDataChunkType type, int index);
        public abstract ReplayDataChunkType[] Types();
        public abstract int GetLastError();

    }
}
