/*
 * How long a poll vote stays open in the chat area: OnStart when started, OnStop when the time is
 * up or it is stopped; Reset starts the time again, Pause/Resume keep the time left.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace Tutor.Student.MVVM.SubViewModel.ChatSubViewModel
{
    /// <summary>
    /// Counts down a fixed open time on a one-shot System.Threading.Timer whose callback calls
    /// Stop, while a Stopwatch measures how much time has run since the last schedule. All state
    /// changes happen under one lock, and OnStart and OnStop are raised after the lock is released.
    /// When the time runs out, OnStop comes from the timer's thread. Start arms a full countdown,
    /// Pause banks the elapsed part, Resume arms the rest, and Stop ends the run once.
    /// </summary>
    public class PollVoteTimer : IDisposable
    {
        // A poll vote stays open for 15 seconds.
        public static readonly TimeSpan Duration = TimeSpan.FromSeconds(15);

        private readonly object _lock = new object();
        private readonly Stopwatch _elapsed = new Stopwatch();
        private Timer _timer;
        private TimeSpan _left = Duration;
        private bool _running;

        public event Action OnStart;
        public event Action OnStop;

        public void Start()
        {
            lock (_lock)
            {
                _left = Duration;
                _running = true;
                Schedule();
            }
            OnStart?.Invoke();
        }

        public void Reset()
        {
            lock (_lock)
            {
                _left = Duration;
                if (_running) Schedule();
            }
        }

        public void Pause()
        {
            lock (_lock)
            {
                if (!_running || !_elapsed.IsRunning) return;
                // Example: pausing 6 s into a 15 s run leaves 9 s, which Resume then schedules.
                _left -= _elapsed.Elapsed;
                _elapsed.Reset();
                _timer?.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        public void Resume()
        {
            lock (_lock)
            {
                if (_running && !_elapsed.IsRunning) Schedule();
            }
        }

        public void Stop()
        {
            lock (_lock)
            {
                // Repeated or late Stop calls, such as the timer firing after a manual Stop,
                // return here, so OnStop is raised once per run.
                if (!_running) return;
                _running = false;
                _elapsed.Reset();
                _timer?.Change(Timeout.Infinite, Timeout.Infinite);
            }
            OnStop?.Invoke();
        }

        private void Schedule()
        {
            _elapsed.Restart();
            // Timer rejects negative due times, so a time left that is already used up is
            // scheduled to fire at once.
            var due = _left > TimeSpan.Zero ? _left : TimeSpan.Zero;
            if (_timer == null)
                _timer = new Timer(_ => Stop(), null, due, Timeout.InfiniteTimeSpan);
            else
                _timer.Change(due, Timeout.InfiniteTimeSpan);
        }

        public void Dispose()
        {
            lock (_lock)
            {
                // Dispose raises no OnStop; a later Start builds a new timer because _timer is
                // null.
                _running = false;
                _timer?.Dispose();
                _timer = null;
            }
        }
    }
}
