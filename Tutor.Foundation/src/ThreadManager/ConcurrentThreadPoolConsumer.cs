/*
 * Runs work items on a fixed number of background threads. Each thread repeatedly asks the
 * subclass's PickWorkItem for an item and runs it, logging any failure and carrying on. All
 * workers share one pause flag, one stop flag and one resume event. Each thread registers with the
 * ThreadManager a callback that sets the shared stop flag, plus a handle it signals after leaving
 * its loop; Dispose wakes paused workers, calls StopAll and then closes the resume event.
 */
using System;
using System.Threading;
using Tutor.Foundation.ThreadManager.Interface;
using static Tutor.Foundation.Util.Logger;

namespace Tutor.Foundation.ThreadManager
{
    public abstract class ConcurrentThreadPoolConsumer<T> : IDisposable
        where T : IActionable
    {
        protected const ushort DefaultConcurrentcy = 4;
        private readonly ThreadManager _threadManager = new ThreadManager();
        private readonly AutoResetEvent _resumeEvent = new AutoResetEvent(false);
        private volatile bool _pause;
        private volatile bool _stopping;

        protected ConcurrentThreadPoolConsumer(ushort concurrency = DefaultConcurrentcy)
        {
            Concurrency = concurrency;
            // Workers start inside this constructor, so PickWorkItem can be called before a
            // subclass constructor has run.
            for (var i = 0; i < concurrency; i++)
            {
                new System.Threading.Thread(() =>
                {
                    var wh = new ManualResetEvent(false);
                    _threadManager.RegisterThread(System.Threading.Thread.CurrentThread, () =>
                    {
                        _stopping = true;
                    }, wh);
                    while (!_stopping)
                    {
                        try
                        {
                            if (_pause)
                            {
                                // A paused worker leaves the loop at once if the resume event is
                                // already closed. Otherwise it blocks until ResumeSchedule or
                                // Dispose sets the event, and each released worker sets it again
                                // for the next one; after Dispose the stop flag ends the loop.
                                if (_resumeEvent.SafeWaitHandle.IsClosed) break;
                                _resumeEvent.WaitOne();
                                if (!_pause || _stopping) _resumeEvent.Set();
                            }
                            var item = PickWorkItem();
                            // A null item just starts the next pass, so the loop does not sleep
                            // between empty picks.
                            if (item != null)
                            {
                                item.Run();
                            }
                        }
                        catch (Exception ex)
                        {
                            CommonLogger.Error(ex, "ConcurrentThreadPool");
                        }
                    }
                    wh.Set();
                })
                {
                    IsBackground = true
                }.Start();
            }
        }

        public ushort Concurrency { get; private set; }

        protected abstract T PickWorkItem();

        protected internal void PauseSchedule()
        {
            _pause = true;
            _resumeEvent.Reset();
            SchedulePaused();
        }

        protected internal void ResumeSchedule()
        {
            _pause = false;
            _resumeEvent.Set();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _stopping = true;
                _resumeEvent.Set();
                _threadManager.StopAll();
                _resumeEvent.Close();
            }
        }

        protected virtual void SchedulePaused()
        {
        }
    }
}
