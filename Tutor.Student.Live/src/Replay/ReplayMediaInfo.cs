/*
 * Decodes a base64 media description. It holds an int id and a long duration, then for five stream
 * types in the fixed order AudioRtp, AudioRtcp, VideoRtp, VideoRtcp, UserData an int count
 * followed by that many longs. Each long is the start npt of one chunk. The bytes left after the
 * five tables are kept as StreamInfos. Lookups map a type and npt to a chunk index, and a type and
 * index back to that chunk's start npt. ReplayDataAgent uses these lookups to choose which chunks
 * to fetch.
 */
using System;
using System.Collections.Generic;
using Tutor.Foundation.Util.Extension;

namespace Tutor.Student.Replay
{
    public class ReplayMediaInfo
    {
        public ReplayMediaInfo(string mediaInfo)
        {
            // Input that is not valid base64 throws FormatException.
            var data = Convert.FromBase64String(mediaInfo);

            var readIndex = 0;
            var dataCount = 0;
            long dataLength = 0;
            var chunks = new List<long>();

            readIndex = data.ReadIntTo(readIndex, ref dataCount);
            // The first int is the id; dataCount is reused below for each table's count.
            Id = dataCount;

            readIndex = data.ReadLongTo(readIndex, ref dataLength);
            Duration = dataLength;

            // The tables are read in this order, and swapping any two steps would give one type
            // another type's chunk starts.
            readIndex = data.ReadIntTo(readIndex, ref dataCount);
            AudioRtpChunksCount = dataCount;
            readIndex = data.ReadLongArrayTo(readIndex, dataCount, ref chunks);
            // ToArray takes a copy, so each array is separate even though the chunks list is
            // reused.
            AudioRtpChunks = chunks.ToArray();

            readIndex = data.ReadIntTo(readIndex, ref dataCount);
            AudioRtcpChunksCount = dataCount;
            readIndex = data.ReadLongArrayTo(readIndex, dataCount, ref chunks);
            AudioRtcpChunks = chunks.ToArray();

            readIndex = data.ReadIntTo(readIndex, ref dataCount);
            VideoRtpChunksCount = dataCount;
            readIndex = data.ReadLongArrayTo(readIndex, dataCount, ref chunks);
            VideoRtpChunks = chunks.ToArray();

            readIndex = data.ReadIntTo(readIndex, ref dataCount);
            VideoRtcpChunksCount = dataCount;
            readIndex = data.ReadLongArrayTo(readIndex, dataCount, ref chunks);
            VideoRtcpChunks = chunks.ToArray();

            readIndex = data.ReadIntTo(readIndex, ref dataCount);
            UserDataChunksCount = dataCount;
            readIndex = data.ReadLongArrayTo(readIndex, dataCount, ref chunks);
            UserDataChunks = chunks.ToArray();

            // Whatever follows the five tables is kept as raw bytes.
            var remainLength = data.Length - readIndex;
            StreamInfos = data.SubArray(readIndex, remainLength);
        }

        public int Id { get; }

        /// <summary>
        /// The upper bound for npt lookups; anything larger maps to -1.
        /// </summary>
        public long Duration { get; }

        public int AudioRtpChunksCount { get; }

        public long[] AudioRtpChunks { get; }

        public int AudioRtcpChunksCount { get; }

        public long[] AudioRtcpChunks { get; }

        public int VideoRtpChunksCount { get; }

        public long[] VideoRtpChunks { get; }

        public int VideoRtcpChunksCount { get; }

        public long[] VideoRtcpChunks { get; }

        public int UserDataChunksCount { get; }

        public long[] UserDataChunks { get; }

        public byte[] StreamInfos { get; }

        public int GetChunkIndexAtNpt(ReplayDataChunkType type, long npt)
        {
            // End and any other value throw, since they have no chunk table.
            switch (type)
            {
                case ReplayDataChunkType.AudioRtp:
                    return GetChunkIndexAtNpt(AudioRtpChunks, npt);
                case ReplayDataChunkType.AudioRtcp:
                    return GetChunkIndexAtNpt(AudioRtcpChunks, npt);
                case ReplayDataChunkType.VideoRtp:
                    return GetChunkIndexAtNpt(VideoRtpChunks, npt);
                case ReplayDataChunkType.VideoRtcp:
                    return GetChunkIndexAtNpt(VideoRtcpChunks, npt);
                case ReplayDataChunkType.UserData:
                    return GetChunkIndexAtNpt(UserDataChunks, npt);
                
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        public bool IsLegalChunkIndex(ReplayDataChunkType type, int index)
        {
            // A valid index is 0 or more and below the count read from the header.
            if (index < 0)
            {
                return false;
            }

            switch (type)
            {
                case ReplayDataChunkType.AudioRtp:
                    return index < AudioRtpChunksCount;
                case ReplayDataChunkType.AudioRtcp:
                    return index < AudioRtcpChunksCount;
                case ReplayDataChunkType.VideoRtp:
                    return index < VideoRtpChunksCount;
                case ReplayDataChunkType.VideoRtcp:
                    return index < VideoRtcpChunksCount;
                case ReplayDataChunkType.UserData:
                    return index < UserDataChunksCount;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        /// <summary>
        /// return -1 if index is invalid
        /// </summary>
        public long GetChunkNpt(ReplayDataChunkType type, int index)
        {
            if (index < 0)
            {
                return -1;
            }

            // Bounds use the count read from the header, not the array length.
            switch (type)
            {
                case ReplayDataChunkType.AudioRtp:
                    if (index < AudioRtpChunksCount)
                    {
                        return AudioRtpChunks[index];
                    }
                    break;
                case ReplayDataChunkType.AudioRtcp:
                    if (index < AudioRtcpChunksCount)
                    {
                        return AudioRtcpChunks[index];
                    }
                    break;
                case ReplayDataChunkType.VideoRtp:
                    if (index < VideoRtpChunksCount)
                    {
                        return VideoRtpChunks[index];
                    }
                    break;
                case ReplayDataChunkType.VideoRtcp:
                    if (index < VideoRtcpChunksCount)
                    {
                        return VideoRtcpChunks[index];
                    }
                    break;
                case ReplayDataChunkType.UserData:
                    if (index < UserDataChunksCount)
                    {
                        return UserDataChunks[index];
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }

            return -1;
        }

        public int GetChunksCount(ReplayDataChunkType type)
        {
            // A count of 0 makes the prefetch loop in ReplayDataAgent stop at once.
            switch (type)
            {
                case ReplayDataChunkType.AudioRtp:
                    return AudioRtpChunksCount;
                case ReplayDataChunkType.AudioRtcp:
                    return AudioRtcpChunksCount;
                case ReplayDataChunkType.VideoRtp:
                    return VideoRtpChunksCount;
                case ReplayDataChunkType.VideoRtcp:
                    return VideoRtcpChunksCount;
                case ReplayDataChunkType.UserData:
                    return UserDataChunksCount;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        /// <summary>
        /// Scans for the first chunk whose start is greater than npt and returns the index before
        /// it. The starts must be in ascending order. With starts [0, 1000, 2000], npt 1500 gives 1
        /// and npt 2500 gives 2 as the last chunk. With starts [500, ...], npt 100 gives -1.
        /// </summary>
        private int GetChunkIndexAtNpt(long[] chunks, long npt)
        {
            if (npt < 0 || npt > Duration)
            {
                return -1;
            }

            for (int i = 0; i < chunks.Length; i++)
            {
                if (chunks[i] > npt)
                {
                    return i - 1;
                }
            }

            // No start is greater than npt, so npt is in the last chunk; an empty table gives -1.
            return chunks.Length - 1;
        }
    }
}
