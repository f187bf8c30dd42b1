/*
 * Prefetches replay packets of one chunk type on a background thread into a bounded queue that
 * readers Peek and Read. The thread waits under _lock until it is unpaused, not completed, below
 * the queue limit and free of network error. It then relocates to the chunk holding any pending
 * reset Npt and reads the next chunk from the source. Reset, Start, Close and Read change state
 * under the same lock and pulse it to wake the thread; Reset clears the queue and pauses, so Start
 * must follow before fetching resumes. Failed chunk reads are retried with timed waits, and
 * repeated failures can flag a network error that a later successful read or UpdateCurrentNpt
 * clears.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using NLog;
using System.Threading;

namespace Tutor.Student.Replay
{
    public class ReplayPacketFetcher : ReplayPacketStream
    {
        // 最大队列长度，防止长时间网络波动后队列太大类不能turn over, ANR
        // 这里的长度应与 live ConcurrentEngineTuple.PACKET_QUEUE_LEN 长度协调
        // (意味着这种情况下可能导致 ws_replay 退化为串行...)
        private static readonly int QueueSizeLimit = 500;
        /// <summary>
        /// Below this many consecutive failures each one waits SleepTime; at it, the wait happens
        /// only without a pending reset, the counter restarts and an empty queue flags a network
        /// error.
        /// </summary>
        private static readonly int FailTimesToSleep = 5;
        private static readonly long SleepTime = 4 * 1000;   //地址重签名的时间是5秒，设置4秒

        private readonly ReplayPacketSource _source;
        private readonly ReplayDataChunkType _fetchType;
        /// <summary>
        /// Next chunk to read. The thread advances it, and FetcherPacket and UpdateCurrentNpt can
        /// rewrite it.
        /// </summary>
        private int _nextChunkIndex;

        private int _failTimes = 0;

        private Thread _workThread;
        private        bool   _completed = false;
        private        long   _currentNpt = 0;
        private        int    _chunkCount = 0;
        private volatile bool _isNetWorkError = false;
        private volatile bool _isStop;
        private ConcurrentQueue<ReplayPacket> _queue = new ConcurrentQueue<ReplayPacket>();
        private readonly object _lock = new object();
        /// <summary>
        /// Pending seek position, -1 when none; it starts at initNpt so the first pass locates the
        /// start chunk.
        /// </summary>
        private long    _resetNpt = -1;
        /// <summary>
        /// Starts true, so nothing is fetched until Start is called.
        /// </summary>
        private volatile bool    _paused = true;

        public ReplayPacketFetcher(ReplayPacketSource source, ReplayDataChunkType type, long initNpt)
        {
            _source = source;
            _fetchType = type;
            _resetNpt = initNpt;
            _chunkCount = _source.GetChunkCount(type);
            // The thread starts at once but stays in WaitUntilCanFetch while paused.
            StartFetchPacket();
        }

        public void StartFetchPacket()
        {
            _workThread = new Thread(FetchPacket);
            _workThread.IsBackground = true;
            _workThread.Start();
            _workThread.Name = _fetchType.ToString() + " FetcherThread";
        }

        private void FetchPacket()
        {
            while (!_isStop)
            {
                WaitUntilCanFetch();
                if (_isStop) break;
                FetchReplayPackets();
            }
        }

        private void WaitUntilCanFetch()
        {
            Monitor.Enter(_lock);
            // Monitor.Wait releases the lock while waiting, and every condition is re-checked
            // after each pulse or timeout.
            while (!_isStop && (_completed || _queue.Count >= QueueSizeLimit || _paused || _isNetWorkError))
            {
                //视频流在出现网络错误之后，会阻塞，需要定时去请求分片token。如果维持现有模式，会导致视频流在没有音频流的情况下一直错误下去
                if (_isNetWorkError && ReplayDataChunkTypeExtension.IsVideoType(_fetchType))
                {
                    // UpdateCurrentNpt clears the error without pulsing, so the 200 ms timeout
                    // lets a video fetcher notice that on its own.
                    Monitor.Wait(_lock, 200);
                }
                else
                {
                    Monitor.Wait(_lock);
                }
            }
            Monitor.Exit(_lock);
        }

        private void FetchReplayPackets()
        {
            long resetNpt = -1;
            Monitor.Enter(_lock);
            if (_resetNpt >= 0)
            {
                resetNpt = _resetNpt;
            }
            Monitor.Exit(_lock);

            // 防止开始播放的时候同时seek导致重复进入，这样会导致视频丢失
            if (resetNpt >= 0)
            {
                // The chunk lookup runs outside the lock; a negative index is clamped to the first
                // chunk.
                _nextChunkIndex = _source.FindChunkIndex(_fetchType, resetNpt);
                if (_nextChunkIndex < 0) _nextChunkIndex = 0;
                Monitor.Enter(_lock);
                try
                {
                    // If another Reset replaced the position during the lookup, this pass is
                    // abandoned and the next loop pass relocates to the newer position.
                    if(resetNpt != _resetNpt) return;
                    _resetNpt = -1;
                    _failTimes = 0;
                }
                finally
                {
                    Monitor.Exit(_lock);
                }
            }

            if (_nextChunkIndex >= _chunkCount)
            {
                Monitor.Enter(_lock);
                try
                {
                    // Running off the end during a relocation does not complete the stream; the
                    // next plain pass enqueues CompleteFlag, and _completed then parks the thread
                    // until Reset.
                    if (resetNpt < 0)
                    {
                        _completed = true;
                        _queue.Enqueue(ReplayPacket.CompleteFlag);
                    }
                }
                finally
                {
                    Monitor.Exit(_lock);
                }
            }
            else
            {
                var packets = _source.ReadChunkPackets(_fetchType, _nextChunkIndex);
                // A result with fewer than two packets, or a null first packet, counts as a failed
                // chunk download.
                if (packets == null || packets.Length <= 1 || packets[0] == null)
                {
                    //分片下载失败
                    SpinWait.SpinUntil(ShouldRetryFetchChunk);
                    if (++_failTimes >= FailTimesToSleep)
                    {
                        try
                        {
                            Monitor.Enter(_lock);
                            // With a reset pending, the long wait is skipped so the next pass
                            // relocates immediately.
                            if (_resetNpt < 0)
                            {
                                Monitor.Wait(_lock, (int)SleepTime);
                                _failTimes = 0;
                                if (_queue.IsEmpty) _isNetWorkError = true;
                            }
                        }
                        finally
                        {
                            Monitor.Exit(_lock);
                        }
                    }
                    else
                    {
                        Monitor.Enter(_lock);
                        Monitor.Wait(_lock, (int)SleepTime);
                        Monitor.Exit(_lock);
                    }
                }
                else
                {
                    // A successful chunk read clears any earlier network error.
                    _isNetWorkError = false;
                    _nextChunkIndex++;
                    Monitor.Enter(_lock);
                    if (_resetNpt < 0)
                    {
                        for (int i=0; i<packets.Length; i++)
                        {
                            // After a relocation, packets before the reset Npt are skipped.
                            // Example: resetNpt 5000 and a chunk with packets at 4800 and 5020
                            // enqueues only 5020.
                            if (resetNpt >= 0 && packets[i].Npt < resetNpt) continue;
                            while (FullBuffered()) Monitor.Wait(_lock);
                            if (_resetNpt >= 0) break;
                            _queue.Enqueue(packets[i]);
                        }
                    }
                    Monitor.Exit(_lock);
                }
            }
        }

        private const int PreFetchVideoPacketLength = 3500;
        /// <summary>
        /// Synchronous seek: under the lock, drops any pending reset and the queue, reads the chunk
        /// containing npt, returns packets at or before npt and queues later ones. For VideoRtp,
        /// only packets from npt-3500 to npt are returned, including those from the previous chunk
        /// when the window starts there; example: npt 10000 gives 6500 to 10000. For UserData with
        /// nothing at or before npt, the chunk's first packet is returned.
        /// </summary>
        public ReplayPacket[] FetcherPacket(long npt)
        {
            Monitor.Enter(_lock);
            _resetNpt = -1;
            _queue = new ConcurrentQueue<ReplayPacket>();

            var list = new List<ReplayPacket>();

            _nextChunkIndex = _source.FindChunkIndex(_fetchType, npt);
            var beginNpt = Math.Max(npt - PreFetchVideoPacketLength, 0);
            if (_fetchType == ReplayDataChunkType.VideoRtp)
            {
                var preIdx = _source.FindChunkIndex(_fetchType, beginNpt);
                if (preIdx != _nextChunkIndex && preIdx >= 0)
                {
                    var preSourcePacket = _source.ReadChunkPackets(_fetchType, preIdx);
                    if(preSourcePacket != null){
                        foreach (var preVal in preSourcePacket)
					    {
						    if (preVal.Npt < beginNpt || preVal.Npt > npt) continue;
						    list.Add(preVal);
					    }
                    }
                }
            }
            var sourcePacket = _source.ReadChunkPackets(_fetchType, _nextChunkIndex);
            if (_fetchType == ReplayDataChunkType.VideoRtp && sourcePacket == null && _nextChunkIndex + 1 < _chunkCount)
            {
                //fetch视频的时候，_nextChunkIndex应该是下一个chunk,防止视频获取不到
                sourcePacket = _source.ReadChunkPackets(_fetchType, ++_nextChunkIndex);
            }
            // Points past the chunk just consumed, so the thread resumes with the following one.
            _nextChunkIndex++;
            if (sourcePacket != null)
            {
                foreach (var val in sourcePacket)
                {
                    if (val.Npt > npt)
                    {
                        _queue.Enqueue(val);
                        continue;
                    }
                    if (_fetchType == ReplayDataChunkType.VideoRtp)
                    {
                        if (val.Npt >= beginNpt && val.Npt <= npt)
                            list.Add(val);
                    }
                    else
                    {
                        list.Add(val);
                    }
                }

                if (_fetchType == ReplayDataChunkType.UserData && list.Count <= 0)
                {
                    list.Add(sourcePacket[0]);
                }
            }
            Monitor.Exit(_lock);
            return list.ToArray();
        }


        public override bool Available()
        {
            // 视频按照reset原则处理，产品需求：同视频回放没有reset，有网络错误会报错，没网络错误会一直初始化引擎，但是网络里已经有很多数据
            if (ReplayDataChunkTypeExtension.IsVideoType(_fetchType)) return true;
            // For non-video types, data counts as available when packets are queued or playback
            // has not reached the start of the next chunk to fetch.
            return !_queue.IsEmpty || _currentNpt < _source.GetChunkNpt(_fetchType, _nextChunkIndex);
        }
        public override void Close()
        {
            Monitor.Enter(_lock);
            _isStop = true;
            _queue = new ConcurrentQueue<ReplayPacket>();
            // PulseAll wakes the thread from any wait on _lock so it sees _isStop and exits.
            Monitor.PulseAll(_lock);
            Monitor.Exit(_lock);
        }

        public override bool FullBuffered()
        {
            return _queue.Count >= QueueSizeLimit;
        }

        public override ReplayPacket Peek()
        {
            _queue.TryPeek(out var packet);
            return packet;
        }

        public override ReplayPacket Read()
        {
            try
            {
                Monitor.Enter(_lock);
                _queue.TryDequeue(out var packet);
                // Wakes the fetch thread if it is blocked on a full queue.
                Monitor.Pulse(_lock);
                return packet;
            }
            finally
            {
                Monitor.Exit(_lock);
            }
        }

        /// <summary>
        /// Only records the position and pauses; the thread relocates on its first pass after
        /// Start.
        /// </summary>
        public override void Reset(long npt)
        {
            Monitor.Enter(_lock);
            _completed = false;
            _resetNpt = npt;
            _paused = true;
            _queue = new ConcurrentQueue<ReplayPacket>();
            Monitor.PulseAll(_lock);
            Monitor.Exit(_lock);
        }

        public override bool IsNetworkError()
        {
            // 视频按照reset原则处理，产品需求为：
            // - 有网络错误会报错，没网络错误会一直初始化引擎
            if (ReplayDataChunkTypeExtension.IsVideoType(_fetchType)) return false;
            return _isNetWorkError;
        }

        public override void Start()
        {
            Monitor.Enter(_lock);
            _paused = false;
            Monitor.Pulse(_lock);
            Monitor.Exit(_lock);
        }

        public bool ShouldRetryFetchChunk()
        {
            var chunkNpt = _source.GetChunkNpt(_fetchType, _nextChunkIndex);
            //chunkNpt 为0，表示该文件可能正在生成中，这时候即便出现了网络错误，也需要继续重试
            return _isStop ||(chunkNpt > 0 && (_queue.IsEmpty && !ReplayDataChunkTypeExtension.IsVideoType(_fetchType) || _currentNpt > _source.GetChunkNpt(_fetchType, _nextChunkIndex)));
        }

        public override void UpdateCurrentNpt(long npt)
        {
            _currentNpt = npt;
            // Once playback passes the start of the chunk after the next one, the network error is
            // dropped; if it was set, the next index first jumps to the chunk holding the current
            // position.
            if (_currentNpt > _source.GetChunkNpt(_fetchType, _nextChunkIndex + 1))
            {
                //在某个分片出现网络错误之后（因为音频先出现，视频后出现但是一直在请求状态，在视频请求到位时，网络错误状态满足：_isNetWorkError=true;_currentNpt > chunkNpt）将下一个分片置为网络错误状态，音频会出现短时间的无声音状态，不易被发现。
                if (_isNetWorkError)
                {
                    _nextChunkIndex = _source.FindChunkIndex(_fetchType, _currentNpt);
                }
                _isNetWorkError = false;
            }
        }
    }
}
