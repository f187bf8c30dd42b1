/*
 * Coalesces work requests and runs the action at most once per tick of a shared TimerCenter timer,
 * never overlapping itself. The caller marks work as needed with NeedDoWork. Each tick runs the
 * action if a request is pending and no run is active, and the caller must report completion with
 * FinishWork before another run can start.
 */
using System;
using System.Timers;

namespace Tutor.Foundation.Util
{
    public class ThrottleTimer
    {
        private readonly long interval;
        private volatile bool _needDoWork;
        private volatile bool _doingWork;

        private Action _doWork;

        public ThrottleTimer(long interval, Action action)
        {
            this.interval = interval;
            _doWork = action;
        }

        public void StartTimer()
        {
            // Instances with the same interval share one timer, and each instance's handler is a
            // distinct delegate because its target differs.
            TimerCenter.AddElapsedHandler(interval, CheckIfCanDoWork);
        }

        public void StopTimer()
        {
            TimerCenter.RemoveElapsedHandler(interval, CheckIfCanDoWork);
        }

        private void CheckIfCanDoWork(object sender, ElapsedEventArgs e)
        {
            if (_doingWork)
                return;

            if (!_needDoWork)
                return;

            // The action runs on the timer's thread-pool thread. Requests made while it runs set
            // the flag again and are served on a later tick after FinishWork.
            _doingWork = true;
            _needDoWork = false;

            _doWork?.Invoke();
        }

        public void NeedDoWork()
        {
            _needDoWork = true;
        }

        /// <summary>
        /// If this is never called, for example because the action threw, no further runs happen.
        /// </summary>
        public void FinishWork()
        {
            _doingWork = false;
        }
    }
}
