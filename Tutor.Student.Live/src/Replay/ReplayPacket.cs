/*
 * Holds one payload with its npt and stream kind, plus an offset that callers set and read. Only
 * user-data payloads are turned into proto messages.
 */
using Tutor.Foundation.Proto;


namespace Tutor.Student.Replay
{
    public class ReplayPacket
    {
        /// <summary>
        /// A sentinel with npt int.MaxValue, no payload and the End type. Because it is one shared
        /// instance, callers can compare against it by reference.
        /// </summary>
        public static readonly ReplayPacket CompleteFlag = new ReplayPacket(int.MaxValue, null, ReplayDataChunkType.End);

        /// <summary>
        /// Only stored and returned here; nothing in this class reads it.
        /// </summary>
        private int _offset;


        public ReplayPacket(long npt, byte[] payload, ReplayDataChunkType type)
        {
            Npt = npt;
            PayLoad = payload;
            Type = type;
        }

        public long Npt { get; private set; }

        public byte[] PayLoad { get; set; }

        public ReplayDataChunkType Type { get; private set; }

        public void SetOffset(int offset)
        {
            _offset = offset;
        }

        public int GetOffset()
        {
            return _offset;
        }

        /// <summary>
        /// Returns null when there is no payload or the packet is not user data.
        /// </summary>
        public ProtoUnknown ParseByteToProto()
        {

            if (PayLoad == null)
            {
                return null;
            }
            if (Type == ReplayDataChunkType.UserData)
            {
                return ProtoConstructor.ConstructFromBinaryData(PayLoad);
            }
            return null;
        }
    }
}
