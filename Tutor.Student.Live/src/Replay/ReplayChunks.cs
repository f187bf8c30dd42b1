/*
 * Parses downloaded replay chunk bytes into arrays of timed ReplayPacket objects. Both chunk kinds
 * start with an int index followed by a run of packets, and each packet is a long NPT, an int
 * payload length and that many payload bytes; ReadIntTo and ReadLongTo advance a shared offset
 * through them in order. Counts and lengths are checked against the bytes left before anything is
 * allocated, so a corrupt header throws InvalidDataException instead of reading past the end. Chat
 * chunks also carry a simulated join-room payload ahead of the packet count, and this payload
 * becomes an extra packet placed first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Tutor.Foundation.Util;
using Tutor.Foundation.Util.Extension;
using Tutor.Logic.RealTimeLog;

namespace Tutor.Student.Replay
{
    /// <summary>
    /// 素材chunk
    /// </summary>
    public abstract class ReplayChunk
    {
        public int Index
        {
            get;
            set;
        }

        public ReplayDataChunkType ChunkType
        {
            get;
            set;
        }

        /// <summary>
        /// Only ReplayUserDataChunk fills this; media chunks leave it null.
        /// </summary>
        public ReplayPacket SimulateRoomPacket { get; set; }

        /// <summary>
        /// 解析出的包
        /// </summary>
        public ReplayPacket[] Packets { get; set; }

        /// <summary>
        /// 读取解析后的包
        /// </summary>
        public abstract ReplayPacket[] Read();

        /// <summary>
        /// chunk中包的数量
        /// </summary>
        /// <returns></returns>
        public abstract int Size();
    }

    /// <summary>
    /// 视频相关的chunk
    /// </summary>
    public class ReplayMediaDataChunk : ReplayChunk
    {
        #region 构造函数

        public ReplayMediaDataChunk(byte[] data, ReplayDataChunkType type)
        {
            var offset = 0;
            int index = 0;
            int count = 0;

            // An empty buffer yields a valid chunk with no packets, and Index stays 0.
            if (data.Length == 0)
            {
                ChunkType = type;
                Packets = new ReplayPacket[0];
                SimulateRoomPacket = null;
                return;
            }

            ChunkType = type;
            try
            {
                offset = data.ReadIntTo(offset, ref index); // Index
                Index = index;
                offset = data.ReadIntTo(offset, ref count); // 总的包数量
                // Each packet needs at least 12 bytes (8 for the NPT and 4 for the length). For
                // example, 100 bytes left after the header allow at most 8 packets, and a larger
                // count is rejected before the array is allocated.
                if (count < 0 || count > (data.Length - offset) / (sizeof(long) + sizeof(int)))
                {
                    throw new InvalidDataException("Invalid packet count in media chunk.");
                }

                Packets = new ReplayPacket[count];

                long npt = 0;
                int length = 0;
                for (int _ = 0; _ < count; _++)
                {
                    offset = data.ReadLongTo(offset, ref npt); // NPT
                    offset = data.ReadIntTo(offset, ref length); // Payload size
                    // The payload must fit in the bytes still unread; checking here keeps both
                    // SubArray and the offset inside the buffer.
                    if (length < 0 || length > data.Length - offset)
                    {
                        throw new InvalidDataException("Invalid payload size in media chunk.");
                    }

                    var payload = data.SubArray(offset, length);
                    offset += length;

                    Packets[_] = (new ReplayPacket(npt, payload, type));
                }
            }
            catch (OutOfMemoryException)
            {
                // Logs the chunk index and the packet count read so far, then rethrows so the
                // caller still sees the failure.
                string key = "/debug/resoluteData/mediaChunk";
                Dictionary<string, string> values = new Dictionary<string, string>();
                values.Add("chunkIndex", Index.ToString());
                values.Add("ChunkType", ChunkType.ToString());
                values.Add("packetCount", count.ToString());
                RealTimeLogger.LogEvent(key, values, null, null, RealTimeLogLevel.Error, Logger.CommonLogger);
                throw;
            }
        }

        #endregion 构造函数

        /// <summary>
        /// Returns the parsed array itself rather than a copy, so callers share it with Packets.
        /// </summary>
        public override ReplayPacket[] Read()
        {
            return Packets;
        }

        public override int Size()
        {
            return Packets.Length;
        }
    }

    /// <summary>
    /// 聊天相关的chunk
    /// </summary>
    public class ReplayUserDataChunk : ReplayChunk
    {
        #region 构造函数

        public ReplayUserDataChunk(byte[] data)
        {
            var offset = 0;
            int index = 0;
            int count = 0;

            offset = data.ReadIntTo(offset, ref index); // Index
            Index = index;

            // 获取模拟的加入房间消息
            int payloadSize = 0;
            offset = data.ReadIntTo(offset, ref payloadSize); // Payload size
            // The room payload sits between the index and the packet count, so its length has to
            // be checked and skipped before the count can be read.
            if (payloadSize < 0 || payloadSize > data.Length - offset)
            {
                throw new InvalidDataException("Invalid room payload size in user data chunk.");
            }
            var roomPayload = data.SubArray(offset, payloadSize);
            offset += payloadSize;
            
            offset = data.ReadIntTo(offset, ref count); // 总的包数量
            if (count < 0 || count > (data.Length - offset) / (sizeof(long) + sizeof(int)))
            {
                throw new InvalidDataException("Invalid packet count in user data chunk.");
            }
            // Slot 0 is kept free for the simulated room packet, so real packets go into slots 1
            // to count; a count of 3 gives an array of 4 entries.
            Packets = new ReplayPacket[count + 1];

            long npt = 0;
            int length = 0;
            for (int _ = 1; _ < count + 1; _++)
            {
                offset = data.ReadLongTo(offset, ref npt); // NPT
                offset = data.ReadIntTo(offset, ref length); // Payload size
                if (length < 0 || length > data.Length - offset)
                {
                    throw new InvalidDataException("Invalid payload size in user data chunk.");
                }

                var payload = data.SubArray(offset, length);
                offset += length;

                Packets[_] = (new ReplayPacket(npt, payload, ReplayDataChunkType.UserData));
            }

            // SimulateRoomPacket 拿出保存，置于列表的第一个包
            if (Packets.Length <= 1)
            {
                // With a count of zero only slot 0 exists, so the room packet has no real packet
                // to take its NPT from and keeps the unread NPT value of 0.
                SimulateRoomPacket = new ReplayPacket(npt, roomPayload, ReplayDataChunkType.UserData);
            }
            else
            {
                // The room packet takes the NPT of the first real packet, so it is timed at the
                // start of the chunk's data.
                SimulateRoomPacket = new ReplayPacket(Packets[1].Npt, roomPayload, ReplayDataChunkType.UserData);
            }
            
            Packets[0] = SimulateRoomPacket;
        }

        #endregion 构造函数

        public override ReplayPacket[] Read()
        {
            return Packets;
        }

        public override int Size()
        {
            // The count includes slot 0, so it is one more than the packet count stored in the
            // data.
            return Packets.Length;
        }
    }
}
