/*
 * Keeps a list of worker threads with their stop callbacks and stopped signals, and stops them
 * together. StopAll detaches the list under the lock, so every later RegisterThread call returns
 * false. It then raises every stop flag before waiting on any signal, so all threads wind down in
 * parallel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tutor.Foundation.ThreadManager.Interface;
using System.Threading;
using System.Threading.Tasks;

namespace Tutor.Foundation.ThreadManager
{
    internal class ThreadManager
    {
        private readonly object _lock = new object();

        public bool RegisterThread(System.Threading.Thread thread, Action setStopFlag, WaitHandle threadStoppedEvent)
        {
            if (thread == null)
                throw new ArgumentNullException("thread");
            lock (_lock)
            {
                // A null list means StopAll has already run, so registration is refused.
                if (threads == null)
                    return false;
                threads.Add(new Tuple<System.Threading.Thread, Action, WaitHandle>(thread, setStopFlag, threadStoppedEvent));
                return true;
            }
        }

        public void StopAll()
        {
            List<Tuple<System.Threading.Thread, Action, WaitHandle>> oldThreads = null;
            lock (_lock)
            {
                oldThreads = threads;
                Interlocked.Exchange(ref this.threads, null);
            }
            if (oldThreads == null || !oldThreads.Any()) return;
            oldThreads.ForEach(thread => thread.Item2());
            Task<bool>[] tasks = new Task<bool>[oldThreads.Count];
            int index = 0;
            oldThreads.ForEach(thread =>
            {
                tasks[index] = Task.Factory.StartNew<bool>(thread.Item3.WaitOne);
                index++;
            });
            // All threads share one two-second limit. Any signal not set by then is left unwaited,
            // and StopAll returns anyway.
            Task.WaitAll(tasks, DefaultTimeoutStoppingThreadInMilliSeconds);
        }

        private List<Tuple<System.Threading.Thread, Action, WaitHandle>> threads = new List<Tuple<System.Threading.Thread, Action, WaitHandle>>();
        private const int DefaultTimeoutStoppingThreadInMilliSeconds = 2000;
    }
}
