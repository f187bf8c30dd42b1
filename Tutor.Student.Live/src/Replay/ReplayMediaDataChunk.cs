/*
 * Parses a media chunk from bytes: an int chunk index, an int packet count, then for each packet a
 * long npt, an int length and that many payload bytes. Each Read call returns the position just
 * past the value it read. The count and every length are checked against the bytes that remain
 * before anything is allocated or copied.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Util;
using Tutor.Foundation.Util.Extension;
using Tutor.Logic.RealTimeLog;

namespace Tutor.Student.Replay
{
    public class ReplayMediaDataChunk : ReplayChunk
    {
        public ReplayMediaDataChunk(byte[] data, ReplayDataChunkType type)
        {
            var readIndex = 0;
            var chunkIndex = 0;
            var packetCount = 0;
            // Empty input gives a chunk with no packets and Index left at its default.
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
                readIndex = data.ReadIntTo(readIndex, ref chunkIndex);
                Index = chunkIndex;
                readIndex = data.ReadIntTo(readIndex, ref packetCount);
                // Each packet needs at least a 12-byte header (8 for npt, 4 for length), so the
                // count is capped at the remaining bytes divided by 12. With 100 bytes left, at
                // most 8 packets pass.
                if (packetCount < 0 || packetCount > (data.Length - readIndex) / (sizeof(long) + sizeof(int)))
                {
                    throw new InvalidDataException("Invalid packet count in media chunk");
                }
                Packets = new ReplayPacket[packetCount];
                long npt = 0;
                var dataLength = 0;
                for (var i = 0; i < packetCount; i++)
                {
                    readIndex = data.ReadLongTo(readIndex, ref npt);
                    readIndex = data.ReadIntTo(readIndex, ref dataLength);
                    // The payload must fit inside the remaining bytes, so a corrupt length throws
                    // instead of reading past the end.
                    if (dataLength < 0 || dataLength > data.Length - readIndex)
                    {
                        throw new InvalidDataException("Invalid packet length in media chunk");
                    }
                    var packetData = data.SubArray(readIndex, dataLength);
                    readIndex += dataLength;
                    Packets[i] = new ReplayPacket(npt, packetData, type);
                }
            }
            catch (OutOfMemoryException e)
            {
                // Logs the chunk index, type and packet count to the real-time log at Fatal level
                // before the exception goes on.
                var eventName = "/debug/resoluteData/mediaChunk";
                var varMap = new Dictionary<string, string> { { "chunkIndex", Index.ToString() }, { "ChunkType", ChunkType.ToString() }, { "packetCount", packetCount.ToString() } };
                RealTimeLogger.LogEvent(eventName, varMap, null, RealTimeLogLevel.Fatal, Logger.CommonLogger);
                throw e;
            }

        }

        /// <summary>
        /// Returns the internal array itself, so callers share the same packets.
        /// </summary>
        public override ReplayPacket[] Read()
        {
            return Packets;
        }

        public override int Size()
        {
            // The packet count, not a byte size.
            return Packets.Length;
        }
    }
}
