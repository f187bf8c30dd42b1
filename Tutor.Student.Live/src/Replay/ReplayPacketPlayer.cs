/*
 * Plays replay packets against a playback clock on a background thread. NptTimer keeps the current
 * npt, the worker pulls every packet that has come due from a ReplayPacketStream, and it hands the
 * packets in batches to ReplayPacketDispatcher. Control methods change shared state under the
 * monitor on _playerWorker and pulse it to wake the worker. A seek resets the stream and waits for
 * confirmation, which the barrier action gives once ReplaySeekUtils has built a SimulateRoom for
 * that seek id. Prepare must run first; Start, Pause, RequestSeek, ConfirmSeek and SetSpeed return
 * early until it has.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Tutor.Student.MVVM.Model;
using Log = Tutor.Foundation.Util.Logger;
using Tutor.Logic.RealTimeLog;
using Tutor.Logic.ViewModel;
using Tutor.Logic.Message;
using Tutor.Foundation.Service;


namespace Tutor.Student.Replay
{
    public class ReplayPacketPlayer
    {

        /// <summary>
        /// Milliseconds per wait while starving. At this interval the worker re-checks for stream
        /// data and for a network error.
        /// </summary>
        private static readonly int StarvingBufferingTime = 100;
        /// <summary>
        /// Floor in milliseconds for the wait between playback passes, so packets due within 30 ms
        /// are dispatched together on the next pass.
        /// </summary>
        private static readonly int MinPlayInterval = 30;


        public bool IsPaused { get; private set; }

        /// <summary>
        /// One seek target with a sequential id. Once it is confirmed, the worker stops waiting on
        /// it, or skips it if it has not taken it yet.
        /// </summary>
        public class SeekRequest
        {
            public readonly int Id;
            public readonly long Npt;
            private bool _confirmed;

            public SeekRequest(int id, long npt)
            {
                Id = id;
                Npt = npt;
                _confirmed = false;
            }

            public void Confirm()
            {
                _confirmed = true;
            }

            public bool IsConfirm()
            {
                return _confirmed;
            }
        }

        /// <summary>
        /// Playback clock. While elapsing, npt advances from _lastNpt by elapsed ticks times
        /// _speed; while frozen, it holds _lastNpt. Each method is synchronized on the instance.
        /// </summary>
        private class NptTimer
        {
            private bool _elapse;
            private long _lastNpt;
            private long _lastRefTime;
            private double _speed;

            public NptTimer(long npt, double speed, bool elapse)
            {
                _elapse = elapse;
                _lastNpt = npt;
                _speed = speed;

                if (_elapse)
                {
                    _lastRefTime = Environment.TickCount;
                }
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            public long GetCurrentNpt()
            {
                // Example: with _lastNpt 10000, 400 ms since _lastRefTime and speed 1.5, the
                // result is 10000 + 400 × 1.5 = 10600.
                return _elapse ? (long)(_lastNpt + (Environment.TickCount - _lastRefTime) * _speed) : _lastNpt;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            public void SetElapse(bool elapse)
            {
                // A repeated call with the same value does nothing, so freezing twice does not add
                // the elapsed time twice.
                if (_elapse == elapse) { return; }

                _elapse = elapse;

                if (_elapse)
                {
                    _lastRefTime = Environment.TickCount;
                }
                else
                {
                    UpdateLastNpt();
                }
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            public void SetSpeed(double speed)
            {
                // Time already run is banked at the old speed first; otherwise the new speed would
                // rescale the whole interval since _lastRefTime.
                if (_elapse)
                {
                    UpdateLastNpt();
                }

                _speed = speed;
            }


            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            public void UpdateLastNpt()
            {

                // Adds the time since _lastRefTime, at the current speed, to _lastNpt and moves
                // the reference point to now.
                int now = Environment.TickCount;
                _lastNpt = (long)(_lastNpt + (now - _lastRefTime) * _speed);
                _lastRefTime = now;
            }
            
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            public double GetSpeed()
            {
                return _speed;
            }
        }

        private readonly ReplayPacketSource _source;
        private IReplayPlayerStarvingStateChangedAware _starvingStateChangedAware;

        private readonly IEpisodeService _episodeService;
        private volatile ReplayPacketStream _stream;
        private volatile NptTimer _nptTimer;
        private volatile bool _isStarving;
        private volatile bool _isStop;
        private int _selfIncId;
        private Thread _timerThread;
        /// <summary>
        /// Latest requested seek that the worker has not taken yet. A newer request confirms and
        /// replaces it.
        /// </summary>
        private SeekRequest _pendingSeek;
        /// <summary>
        /// Seek the worker is currently carrying out. ConfirmSeek with its id ends the worker's
        /// wait in CanPlay.
        /// </summary>
        private SeekRequest _handlingSeek;
        
        /// <summary>
        /// Delegate object used only as the monitor lock for the shared player state. It is null
        /// until Prepare runs.
        /// </summary>
        private ThreadStart _playerWorker;
        private ReplayPacketDispatcher _dispatcher;
        private readonly List<ReplayPacket> _cacheList = new List<ReplayPacket>();
        private ReplaySeekUtils _seekUtils;
        private readonly Action<ReplayPlayerMessage> _playerMessageHandler;
        public ReplayPacketPlayer(ReplayPacketSource source, ReplayPacketDispatcher dispatcher, Action<ReplayPlayerMessage> playerMessageHandler, SimulateRoomType simulateRoomType, IReplayPlayerStarvingStateChangedAware aware, IEpisodeService episode = null)
        {
            _source = source;
            _dispatcher = dispatcher;
            _starvingStateChangedAware = aware;
            _episodeService = episode;
            _playerMessageHandler = playerMessageHandler;
            _stream = new MixedReplayPacketStream(_source, 0);

            // Teacher id falls back to 0 when there is no episode service or no teacher. Seek
            // starving and fetch errors are routed back into this player.
            _seekUtils = new ReplaySeekUtils(_stream as MixedReplayPacketStream, simulateRoomType,
                _episodeService?.EpisodeDetail?.Teacher?.Id ?? 0, dispatcher, ChangeStarvingStateIfNeed, OnFetchReplayDataError);

        }

        private void PlayPacket()
        {
            while (!_isStop)
            {
                if (CanPlay())
                {
                    PlayReplayPackets();
                }
            }
        }

        /// <summary>
        /// Blocks the worker while paused or while a seek is being carried out, and returns true
        /// only when playback may proceed. Any exception is logged and treated as not playable.
        /// </summary>
        private bool CanPlay()
        {
            try
            {
                Monitor.Enter(_playerWorker);

                // While paused with no seek waiting, clears starving, freezes the clock and sleeps
                // until a control method pulses.
                while (IsPaused && _pendingSeek == null && !_isStop)
                {
                    ChangeStarvingStateIfNeed(false);
                    _nptTimer.SetElapse(false);
 
                    Monitor.Wait(_playerWorker);
                }

                // Loops so that a seek requested during an earlier one is carried out next. A
                // pending seek that is already confirmed is skipped.
                while (_pendingSeek != null && !_pendingSeek.IsConfirm())
                {
                    _handlingSeek = _pendingSeek;
                    _pendingSeek = null;
                    int seekId = _handlingSeek.Id;
                    long npt = _handlingSeek.Npt;

                    _stream.Reset(npt);
                    // New clock, frozen at the seek target, keeping the current speed, or 1 if
                    // there was no clock yet.
                    _nptTimer = new NptTimer(npt, _nptTimer == null ? 1 : _nptTimer.GetSpeed(), false);

                    // Two participants: FetchChunk's task signals in its finally block, and the
                    // dispatcher's Seek receives the same barrier. The post-phase action confirms
                    // the seek and sends SeekFinished only if a room was stored for this id.
                    Barrier syncBarrier = new Barrier(2, barrier =>
                    {
                        SimulateRoom simulateRoom = _seekUtils.GetSimulateRoom(seekId);
                        if (simulateRoom != null)
                        {
                            ConfirmSeek(seekId);
                            NotifiedReplayPlayerMessage(ReplayPlayerMessageType.SeekFinished, npt, simulateRoom);
                        }
                    });

                    // The dispatcher seek is queued with BeginInvoke rather than run on the worker
                    // thread while it holds the monitor.
                    new Action<int>((id) =>
                    {
                        _dispatcher?.Seek(id, syncBarrier);
                    }).BeginInvoke(seekId, null, null);

                    _seekUtils.FetchChunk(seekId, npt, syncBarrier);

                    // Monitor.Wait releases the lock so that ConfirmSeek can get in. A newer
                    // RequestSeek also ends the wait, and the outer loop then handles that seek.
                    while (_pendingSeek == null && !_handlingSeek.IsConfirm() && !_isStop)
                    {
                        Monitor.Wait(_playerWorker);
                    }
                    if (_isStop) { return false; }
                    _stream.Start();
                    _handlingSeek = null;
                }

                if (!IsPaused)
                {
                    _nptTimer.SetElapse(true);
                }
                return !IsPaused;
            }
            catch (Exception e)
            {
                Log.CommonLogger.Info(e);
                return false;
            }
            finally
            {
                Monitor.Exit(_playerWorker);
            }
        }

        /// <summary>
        /// One playback pass: dispatches every packet that has come due, then waits for more data
        /// or until the next packet's time.
        /// </summary>
        private void PlayReplayPackets()
        {
            if (_stream.Available())
            {
                // wake ui layer
                ChangeStarvingStateIfNeed(false);
            }

            long now = _nptTimer.GetCurrentNpt();
            if (_stream != null) _stream.UpdateCurrentNpt(now);
            // Example: at now 5000, with queued packets at 4980, 4995 and 5020, the first two move
            // to _cacheList and the loop stops at 5020.
            while (_stream.Available())
            {
                ReplayPacket packet = _stream.Peek();
                if (packet != null && packet.Npt <= now)
                {
                    _cacheList.Add(_stream.Read());
                    continue;
                }
                break;
            }

            if (_cacheList.Count > 0)
            {
                ReplayPacket[] packets = _cacheList.ToArray();
                _cacheList.Clear();

                _dispatcher?.EnqueueReplayPackets(packets);
            }

            // The stream is drained, so the player marks itself starving and freezes the clock;
            // this keeps npt from running ahead of the data.
            if (!_stream.Available())
            {
                // go idle
                ChangeStarvingStateIfNeed(true);
                _nptTimer.SetElapse(false);
                    
                try
                {
                    Monitor.Enter(_playerWorker);

                    // Polls every StarvingBufferingTime ms until data arrives, a seek is requested
                    // or the player stops. A network error hands over to OnFetchReplayDataError.
                    while (_stream != null && _pendingSeek == null && !_stream.Available() && !_isStop)
                    {
                        Monitor.Wait(_playerWorker, StarvingBufferingTime);
                        if (_stream.IsNetworkError())
                        {
                            OnFetchReplayDataError();
                            break;
                        }
                    }

                    // If a seek is waiting, returns with the clock still frozen, and CanPlay
                    // builds a new clock for the seek target.
                    if (_pendingSeek != null)
                    {
                        return;
                    }
                }
                finally
                {
                    Monitor.Exit(_playerWorker);
                }

                _nptTimer.SetElapse(true);
            }
            else
            {
                // still have packets, try to sleep to wait the next one ready
                ReplayPacket next = _stream.Peek();
                // Wall-clock wait until the next packet is due, scaled by speed. Example: next at
                // 5300, clock at 5020, speed 2 gives 140 ms. A packet due in 10 ms is floored to
                // 30 ms on the next line.
                double timeout = next == null ? MinPlayInterval : (next.Npt - _nptTimer.GetCurrentNpt()) / _nptTimer.GetSpeed();
                timeout = Math.Max(MinPlayInterval, (int)timeout);

                try
                {
                    Monitor.Enter(_playerWorker);
                    // Uses Monitor.Wait rather than a sleep, so a pulse from Pause, a seek,
                    // SetSpeed or Stop wakes the worker early.
                    Monitor.Wait(_playerWorker, (int)timeout);
                }
                finally
                {
                    Monitor.Exit(_playerWorker);
                }
            }
        }

        /// <summary>
        /// Notifies the listener only when the state changes, except after stop, when every call
        /// notifies.
        /// </summary>
        private void ChangeStarvingStateIfNeed(bool starving)
        {
            if (_isStarving == starving && !_isStop)
            {
                return;
            }
            _isStarving = starving;
            _starvingStateChangedAware?.OnStarvingStateChanged(_isStarving);

        }

        /// <summary>
        /// Sets the stop flag so the worker loop exits, then tells the listener and closes the
        /// stream.
        /// </summary>
        private void OnFetchReplayDataError()
        {
            _isStop = true;
            _starvingStateChangedAware?.OnFetchReplayDataError();
            _stream.Close();
        }
        
        private void NotifiedReplayPlayerMessage(ReplayPlayerMessageType type, long npt, SimulateRoom simulateRoom = null)
        {
            UIHelper.RunInUIThread(() =>
            {
                    _playerMessageHandler?.Invoke(new ReplayPlayerMessage()
                {
                    MessageType = type,
                    Npt = npt,
                    SimulateRoom = simulateRoom
                });
            });
        }

        public long GetCurrentNpt()
        {
            return _nptTimer.GetCurrentNpt();
        }

        /// <summary>
        /// Creates the clock frozen at initNpt with speed 1, resets the stream and starts the
        /// worker; a second call does nothing. InitializeFinished is sent before the thread starts.
        /// </summary>
        public void Prepare(long initNpt)
        {
            if (_timerThread != null)
            {
                return;
            }

            RealTimeLogger.LogEvent("/debug/ReplayPakcetPlayer/Prepare", null, null, RealTimeLogLevel.Observable, Log.EngineLogger);

            _nptTimer = new NptTimer(initNpt, 1, false);
            IsPaused = false;
            _pendingSeek = null;
            _stream.Reset(initNpt);

            _playerWorker = PlayPacket;
            
            _timerThread = new Thread(PlayPacket);
            _timerThread.IsBackground = true;

            NotifiedReplayPlayerMessage(ReplayPlayerMessageType.InitializeFinished, initNpt);

            _timerThread.Start();
        }

        /// <summary>
        /// Sends Started even if already playing. Then it clears IsPaused, queues the dispatcher's
        /// Start and pulses the worker out of its pause wait.
        /// </summary>
        public void Start()
        {
            if (_timerThread == null)
            {
                return;
            }

            try
            {
                Monitor.Enter(_playerWorker);
                NotifiedReplayPlayerMessage(ReplayPlayerMessageType.Started, GetCurrentNpt());
                if (!IsPaused) { return; }

                IsPaused = false;
                new Action(_dispatcher.Start).BeginInvoke(null, null);
                
                Monitor.Pulse(_playerWorker);
            }
            finally
            {
                Monitor.Exit(_playerWorker);
            }
        }

        /// <summary>
        /// Sends Paused even if already paused. Then it sets IsPaused, queues the dispatcher's
        /// Pause and pulses the worker, which freezes the clock in CanPlay.
        /// </summary>
        public void Pause()
        {
            if (_timerThread == null)
            {
                return;
            }

            try
            {
                Monitor.Enter(_playerWorker);
                NotifiedReplayPlayerMessage(ReplayPlayerMessageType.Paused, GetCurrentNpt());
                if (IsPaused) { return; }

                IsPaused = true;
                new Action(_dispatcher.Pause).BeginInvoke(null, null);
                
                Monitor.Pulse(_playerWorker);
            }
            finally
            {
                Monitor.Exit(_playerWorker);
            }
        }

        /// <summary>
        /// Returns the new seek's id, or -1 before Prepare or for a negative npt. An older pending
        /// seek is confirmed, so the worker drops it and only the newest seek runs.
        /// </summary>
        public int RequestSeek(long npt)
        {
            if (_timerThread == null || npt < 0)
            {
                return -1;
            }
            int id;
            try
            {
                Monitor.Enter(_playerWorker);
                NotifiedReplayPlayerMessage(ReplayPlayerMessageType.SeekStarted, npt);

                id = _selfIncId++;
                if (_pendingSeek != null && !_pendingSeek.IsConfirm())
                {
                    _pendingSeek.Confirm();
                }

                _pendingSeek = new SeekRequest(id, npt);

                RealTimeLogger.LogEvent("/debug/ReplayPakcetPlayer/RequestSeek", new Dictionary<string, string>()
                    {
                        {"SeekNpt", npt.ToString()},
                        {"SeekId", id.ToString()},
                    }, null, RealTimeLogLevel.Observable, Log.EngineLogger);

                Monitor.Pulse(_playerWorker);
                id = _pendingSeek.Id;
            }
            finally
            {
                Monitor.Exit(_playerWorker);
            }

            return id;
        }

        /// <summary>
        /// Confirms whichever of the handling or pending seek has this id, then pulses. A stale id
        /// changes nothing; negative ids and calls before Prepare are ignored.
        /// </summary>
        public void ConfirmSeek(int seekId)
        {
            if (_timerThread == null || seekId < 0)
            {
                return;
            }

            try
            {
                Monitor.Enter(_playerWorker);
                if (_handlingSeek != null && _handlingSeek.Id == seekId)
                {
                    RealTimeLogger.LogEvent("/debug/ReplayPakcetPlayer/ConfirmSeek/HandlingSeek", new Dictionary<string, string>()
                    {
                        {"SeekNpt", _handlingSeek.Npt.ToString()},
                        {"SeekId", _handlingSeek.Id.ToString()},
                    }, null, RealTimeLogLevel.Observable, Log.EngineLogger);

                    _handlingSeek.Confirm();
                }

                if (_pendingSeek != null && _pendingSeek.Id == seekId)
                {
                    RealTimeLogger.LogEvent("/debug/ReplayPakcetPlayer/ConfirmSeek/PendingSeek", new Dictionary<string, string>()
                    {
                        {"SeekNpt", _pendingSeek.Npt.ToString()},
                        {"SeekId", _pendingSeek.Id.ToString()},
                    }, null, RealTimeLogLevel.Observable, Log.EngineLogger);
                    _pendingSeek.Confirm();
                }

                Monitor.Pulse(_playerWorker);
            }
            finally
            {
                Monitor.Exit(_playerWorker);
            }
        }

        /// <summary>
        /// The pulse wakes a worker waiting for the next packet so it recomputes its wait. The
        /// worker cannot run until the monitor is released, and by then the new speed is set.
        /// </summary>
        public void SetSpeed(double speed)
        {
            if (_timerThread == null || speed < 0)
            {
                return;
            }
            Monitor.Enter(_playerWorker);
            Monitor.Pulse(_playerWorker);

            _nptTimer.SetSpeed(speed);

            Monitor.Exit(_playerWorker);
        }

        /// <summary>
        /// Wakes every wait, destroys and drops the dispatcher, and closes the stream. _timerThread
        /// is kept, so a later Prepare returns early and the player cannot be restarted.
        /// </summary>
        public void Stop()
        {
            lock (_playerWorker)
            {
                if (_timerThread == null)
                {
                    return;
                }


                RealTimeLogger.LogEvent("/debug/ReplayPakcetPlayer/Stop", null, null, RealTimeLogLevel.Observable, Log.EngineLogger);

                _isStop = true;
                Monitor.PulseAll(_playerWorker);

                _dispatcher.Destroy();
                _dispatcher = null;

                _stream.Close();
                _cacheList?.Clear();

                _starvingStateChangedAware = null;
            }
        }


    }
}
