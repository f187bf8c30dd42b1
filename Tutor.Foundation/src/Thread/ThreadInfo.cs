/*
 * One worker of the ThreadPool: its thread, its task queue and the time it spent on tasks. A
 * subclass may supply its own thread; the pool starts the thread with this ThreadInfo as the
 * parameter.
 */

namespace Tutor.Foundation.Thread
{
    public class ThreadInfo
    {
        public int ThreadId { get; internal set; }

        public bool CanKill { get; internal set; }

        public System.Threading.Thread Thread { get; set; }

        public SafetyQueue<IQueuedTask> TaskQueue { get; set; }

        /// <summary>
        /// Time spent running tasks, in performance-counter ticks.
        /// </summary>
        public long SpanTime { get; set; }
    }
}
