/*
 * Replays pen-stroke drawing actions in order on one STA background thread that polls a queue and
 * runs each queued action. EnqueueItem, called under a lock, uses two counters (strokes announced
 * and strokes completed) to decide whether a live segment belongs to the stroke now being drawn;
 * if not, it parks the segment in a latency list. When a completed Stroke action arrives, it is
 * queued, then the parked segments of the next waiting stroke are released behind it. Stopping
 * happens through a flag set by ExitThread or by the callback registered with the thread manager.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Windows;
using Tutor.Foundation.ThreadManager;

namespace Tutor.Foundation.Stroke {
    /// <summary>
    /// Counters start at zero; _strokeCount is raised by each RealTimeHeader and _strokeIndex by
    /// each Stroke, so the current stroke is live when _strokeIndex equals _strokeCount - 1.
    /// </summary>
    public class SerialStrokeThread : IDisposable {

        /// <summary>
        /// 笔画集合
        /// </summary>
        private BlockingCollection<StrokeAciton> _latencyList { get; set; }
        /// <summary>
        /// 笔画队列
        /// </summary>
        private ConcurrentQueue<StrokeAciton> _serialStrokeCollection { get; set; }
        /// <summary>
        /// 笔画总数
        /// </summary>
        private volatile int _strokeCount = 0;
        /// <summary>
        /// 笔画索引下标
        /// </summary>
        private volatile int _strokeIndex = 0;

        private object _lock = new object();

        private volatile bool _stopping = false;

        private readonly ThreadManager.ThreadManager _threadManager = new ThreadManager.ThreadManager();

        public SerialStrokeThread() {
            _latencyList = new BlockingCollection<StrokeAciton>();
            _serialStrokeCollection = new ConcurrentQueue<StrokeAciton>();
            System.Threading.Thread _serialStrokeThread = new System.Threading.Thread(() => {
                var exitEvent = new ManualResetEvent(false);
                _threadManager.RegisterThread(System.Threading.Thread.CurrentThread, (Action)(() => {
                    _stopping = true;
                }), exitEvent);
                while (!_stopping) {
                    StrokeAciton stroke;
                    // TryDequeue leaves stroke null when the queue is empty, so the loop keeps
                    // polling without waiting until _stopping is set.
                    _serialStrokeCollection.TryDequeue(out stroke);
                    if (stroke != null) {
                        stroke.StrokeAction.Invoke();
                    }

                }
            });
            // WPF requires an STA thread for any thread that creates its objects, so the queued
            // actions can build visuals here.
            _serialStrokeThread.SetApartmentState(ApartmentState.STA);
            _serialStrokeThread.Start();
        }

        /// <summary>
        /// 添加笔画至队列中
        /// </summary>
        public void EnqueueItem(Action action, StrokeActionType type) {

            //将新增的动作入队
            lock (_lock) {
                switch (type) {
                    case StrokeActionType.RealTimeHeader:
                        _strokeCount++;
                        // Example: header A gives count 1 with index 0, so it runs live; header B
                        // before A completes gives count 2 with index 0, so B is parked with Index
                        // 1.
                        if (_strokeIndex == _strokeCount - 1) {
                            _serialStrokeCollection.Enqueue(new StrokeAciton {
                                StrokeAction = action,
                                Type = type,
                                Index = _strokeIndex
                            });
                        } else {
                            _latencyList.Add(new StrokeAciton { StrokeAction = action, Type = type, Index = _strokeCount - 1 });
                        }
                        break;
                    case StrokeActionType.RealTimeBody:
                        //实时取当前笔画时间内的笔画,否则加入延时集合中
                        if (_strokeIndex == _strokeCount - 1) {

                            _serialStrokeCollection.Enqueue(new StrokeAciton {
                                StrokeAction = action,
                                Type = type,
                                Index = _strokeIndex
                            });
                        } else {
                            _latencyList.Add(new StrokeAciton { StrokeAction = action, Type = type, Index = _strokeCount - 1 });
                        }
                        break;
                    case StrokeActionType.Stroke:
                         // No stroke is open and nothing is parked, so both counters are cleared
                         // before this Stroke is queued.
                         bool noOpenStroke = _strokeIndex >= _strokeCount && _latencyList.Count == 0;
                         if (noOpenStroke) {
                              Reset();
                         }
                        _serialStrokeCollection.Enqueue(new StrokeAciton {
                            StrokeAction = action,
                            Type = type,
                            Index = _strokeIndex
                        });
                        // Parked entries are drained in arrival order, and only those sharing the
                        // first entry's Index move to the run queue. Example: count 2 with entries
                        // of Index 1 gives sameStroke 1, so all of B's header and body follow A's
                        // Stroke.
                        if (_latencyList.Count > 0) {
                            int sameStroke = 0;
                            // Entries of later strokes go into this fresh collection, which
                            // replaces _latencyList and keeps their order for the next Stroke.
                            BlockingCollection<StrokeAciton> delayList = new BlockingCollection<StrokeAciton>();
                            int length = _latencyList.Count;
                            for (int i = 0; i < length; i++) {
                                var stroke = _latencyList.Take();
                                if (i == 0) {
                                    sameStroke = _strokeCount - stroke.Index;
                                }
                                if (_strokeCount - stroke.Index == sameStroke) {
                                    _serialStrokeCollection.Enqueue(stroke);
                                } else {
                                    delayList.Add(stroke);
                                }
                            }
                            _latencyList = delayList;
                        }
                        if (!noOpenStroke) {
                            _strokeIndex++;
                        }
                        // More than one stroke is still ahead but nothing is parked, so the
                        // counters restart from zero.
                        if ((_strokeCount - _strokeIndex) > 1 && _latencyList.Count == 0) {
                            Reset();
                        }
                            break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// 重置队列及笔画下标
        /// </summary>
        public void Reset() {

            // Only the two counters are cleared; neither the run queue nor the latency list is
            // touched.
            _strokeIndex = 0;
            _strokeCount = 0;
        }

        public void ExitThread() {
            // The worker loop checks this flag only between actions, so an action already running
            // finishes first.
            _stopping = true;
        }

        #region Disposable 

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing) {
            if (disposing) {
                // 清理托管资源
                _threadManager.StopAll();
            }
        }

        #endregion
    }
}
