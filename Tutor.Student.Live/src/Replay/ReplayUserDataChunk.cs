/*
 * Parses a user-data chunk from bytes: an int chunk index, an int length with that many room data
 * bytes, an int packet count, then for each packet a long npt, an int length and the payload. The
 * room data becomes an extra packet in slot 0, ahead of the parsed packets. Every count and length
 * is checked against the bytes that remain before it is used.
 */
using System.IO;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Util.Extension;

namespace Tutor.Student.Replay
{
    public class ReplayUserDataChunk : ReplayChunk
    {
        public ReplayUserDataChunk(byte[] data)
        {
            var readIndex = 0;
            var chunkIndex = 0;
            readIndex = data.ReadIntTo(readIndex, ref chunkIndex);
            Index = chunkIndex;

            var roomOrgDataLength = 0;
            readIndex = data.ReadIntTo(readIndex, ref roomOrgDataLength);
            // The room data must fit in the bytes left after the two header ints.
            if (roomOrgDataLength < 0 || roomOrgDataLength > data.Length - readIndex)
            {
                throw new InvalidDataException("Invalid room data length in user data chunk");
            }
            var roomOrgData = data.SubArray(readIndex, roomOrgDataLength);
            readIndex += roomOrgDataLength;

            var count = 0;
            readIndex = data.ReadIntTo(readIndex, ref count);
            // As in the media chunk, each packet needs at least 12 header bytes, so the count
            // cannot exceed the remaining bytes divided by 12.
            if (count < 0 || count > (data.Length - readIndex) / (sizeof(long) + sizeof(int)))
            {
                throw new InvalidDataException("Invalid packet count in user data chunk");
            }

            // One extra slot is kept at index 0 for the room packet, so 3 parsed packets give an
            // array of 4.
            Packets = new ReplayPacket[count + 1];

            long npt = 0;
            var dataLength = 0;
            // Starts at 1 because slot 0 is filled after the loop.
            for (var i = 1; i < count+1; i++)
            {
                readIndex = data.ReadLongTo(readIndex, ref npt);
                readIndex = data.ReadIntTo(readIndex, ref dataLength);
                if (dataLength < 0 || dataLength > data.Length - readIndex)
                {
                    throw new InvalidDataException("Invalid packet length in user data chunk");
                }
                var packetData = data.SubArray(readIndex, dataLength);
                readIndex += dataLength;
                Packets[i] = new ReplayPacket(npt, packetData, ReplayDataChunkType.UserData);
            }

            // With no packets, npt is still 0 and the room packet gets npt 0. Otherwise it takes
            // the first packet's npt: if that is 5000, the room packet's npt is 5000 too.
            if (Packets.Length <= 1)
            {
                SimulateRoomPacket = new ReplayPacket(npt, roomOrgData, ReplayDataChunkType.UserData);
            }
            else
            {
                SimulateRoomPacket = new ReplayPacket(Packets[1].Npt, roomOrgData, ReplayDataChunkType.UserData);
            }

            Packets[0] = SimulateRoomPacket;
        }

        public override ReplayPacket[] Read()
        {
            return Packets;
        }

        public override int Size()
        {
            // Counts the room packet, so it is one more than the packet count in the data.
            return Packets.Length;
        }

     }
}
