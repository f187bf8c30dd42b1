/*
 * Merges several per-type replay packet streams into one stream ordered by packet Npt. The
 * constructor builds one ReplayPacketFetcher for each chunk type the source reports and keeps the
 * VideoRtp and UserData fetchers aside, so GetReplayPackets can fetch from them directly at seek
 * time. Peek and Read pick the sub-stream whose head packet has the smallest Npt and cache that
 * index. As a result, a Peek followed by a Read consumes the peeked packet even if another
 * sub-stream has gained an earlier one in between. Start, Reset, Close and UpdateCurrentNpt are
 * forwarded to every sub-stream, and the status queries combine the sub-streams' answers.
 */
using Tutor.Logic;
using Tutor.Logic.Live;
using System;
using System.Collections.Concurrent;

namespace Tutor.Student.Replay
{
    public class MixedReplayPacketStream : ReplayPacketStream
    {

        private ReplayPacketStream[] _subStreams;
        private ReplayPacketFetcher _userDataFetcher;
        private ReplayPacketFetcher _videoRtpFetcher;
        /// <summary>
        /// Index of the sub-stream chosen by the last CheckoutPeekIndex, or -1 when none has been
        /// chosen; it is reused until a Read completes.
        /// </summary>
        private int _cachedPeekIdx = -1;
        //保证一次read和peek成对出现，防止read的时候考虑多个子Stream,但是此时峰值点增加了
        private bool _indexRead = true;

        public MixedReplayPacketStream(ReplayPacketSource source, long initNpt)
        {
            if(source == null) throw new ArgumentNullException();
            var streamTypes = source.Types();
            _subStreams = new ReplayPacketStream[streamTypes.Length];
            for (int i=0; i<streamTypes.Length; i++)
            {
                var fetcher = new ReplayPacketFetcher(source, streamTypes[i], initNpt);
                if (streamTypes[i] == ReplayDataChunkType.VideoRtp)
                    _videoRtpFetcher = fetcher;
                if (streamTypes[i] == ReplayDataChunkType.UserData)
                    _userDataFetcher = fetcher;
                _subStreams[i] = fetcher;
            }
        }

        /// <summary>
        /// Reads directly from the fetcher of the given type at npt, bypassing the merged ordering.
        /// It returns an empty array when there is no VideoRtp fetcher, and null for any type other
        /// than VideoRtp and UserData.
        /// </summary>
        public ReplayPacket[] GetReplayPackets(long npt, ReplayDataChunkType type)
        {
            if (type == ReplayDataChunkType.VideoRtp)
            {
                return _videoRtpFetcher?.FetcherPacket(npt) ?? new ReplayPacket[0];
            }
            if (type == ReplayDataChunkType.UserData)
            {
                return _userDataFetcher.FetcherPacket(npt);
            }
            return null;
        }

        /// <summary>
        /// True only if every sub-stream is available; an empty sub-stream array gives true.
        /// </summary>
        public override bool Available()
        {
            foreach (var stream in _subStreams)
            {
                if(!stream.Available()) return false;
            }
            return true;
        }

        public override void Close()
        {
            _cachedPeekIdx = -1;
            _indexRead = true;
            foreach (var stream in _subStreams)
            {
                stream.Close();
            }
        }

        public override bool FullBuffered()
        {
            foreach (var stream in _subStreams)
            {
                if(!stream.FullBuffered()) return false;
            }
            return true;
        }

        /// <summary>
        /// True as soon as any one sub-stream reports a network error.
        /// </summary>
        public override bool IsNetworkError()
        {
            foreach (var stream in _subStreams)
            {
                if(stream.IsNetworkError()) return true;
            }
            return false;
        }

        public override ReplayPacket Peek()
        {
            if (_indexRead)
            {
                _cachedPeekIdx = CheckoutPeekIndex();
                // When no sub-stream has a packet, _indexRead stays true, so the next Peek or Read
                // searches again.
                if (_cachedPeekIdx < 0) return null;
                _indexRead = false;
            }
            return _subStreams[_cachedPeekIdx].Peek();
        }

        public override ReplayPacket Read()
        {
            if (_indexRead)
            {
                _cachedPeekIdx = CheckoutPeekIndex();
                if (_cachedPeekIdx < 0) return null;
            }
            // The cached choice is cleared after consuming, so the following Peek selects afresh
            // from all heads.
            _indexRead = false;
            var packet = _subStreams[_cachedPeekIdx].Read();
            _indexRead = true;
            return packet;
        }

        public override void Reset(long npt)
        {
            foreach (var stream in _subStreams)
            {
                stream.Reset(npt);
            }
            _indexRead = true;
        }

        public override void Start()
        {
            foreach (var stream in _subStreams)
            {
                stream.Start();
            }
        }

        public override void UpdateCurrentNpt(long npt)
        {
            foreach (var stream in _subStreams)
            {
                stream.UpdateCurrentNpt(npt);
            }
        }

        /// <summary>
        /// Linear scan of the sub-stream heads; because the comparison is strict, ties keep the
        /// lowest index. Example: heads with Npt 120, 100, 100 give index 1; all heads null give
        /// -1.
        /// </summary>
        private int CheckoutPeekIndex()
        {
            var idx = -1;
            var minNpt = Int64.MaxValue;
            for(var i=0; i<_subStreams.Length; i++)
            {
                var packet = _subStreams[i].Peek();
                if (packet != null && packet.Npt < minNpt)
                {
                    idx = i;
                    minNpt = packet.Npt;
                }
            }
            return idx;
        }
    }
}
