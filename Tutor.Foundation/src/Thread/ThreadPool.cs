/*
 * Runs queued tasks on numbered worker threads, each with its own SafetyQueue, so tasks given the
 * same thread id run one after another in queue order. A worker that may be killed ends, and
 * gives up its id, once its queue is empty; a later task for that id starts a new worker.
 */
using System;
using System.Collections.Generic;
using Tutor.Foundation.NativeApi;
using static Tutor.Foundation.Util.Logger;

namespace Tutor.Foundation.Thread
{
    public static class ThreadPool
    {
        private static readonly object Lock = new object();
        private static readonly Dictionary<int, ThreadInfo> Threads = new Dictionary<int, ThreadInfo>();
        private static int _lastThreadId;

        /// <summary>
        /// Queues the task on the worker with the given id, or on a new worker when the id is -1
        /// or no longer in use, and returns the id of the worker used. reset drops the tasks still
        /// waiting on that worker first; toHead puts the task in front of them.
        /// </summary>
        public static int QueueOneTask(IQueuedTask task, int threadId = -1, bool canKill = true, bool reset = false,
            bool toHead = false, Func<ThreadInfo> threadInfoBuilder = null)
        {
            lock (Lock)
            {
                if (!Threads.TryGetValue(threadId, out var threadInfo) || threadInfo.TaskQueue == null)
                {
                    threadInfo = threadInfoBuilder?.Invoke() ?? new ThreadInfo();
                    threadInfo.ThreadId = ++_lastThreadId;
                    threadInfo.CanKill = canKill;
                    threadInfo.TaskQueue = threadInfo.TaskQueue ?? new SafetyQueue<IQueuedTask>();
                    threadInfo.Thread = threadInfo.Thread ?? new System.Threading.Thread(RunWorker) { IsBackground = true };
                    Threads[threadInfo.ThreadId] = threadInfo;
                    threadInfo.Thread.Start(threadInfo);
                }

                if (reset)
                {
                    threadInfo.TaskQueue.RemoveAllTasks();
                }
                threadInfo.TaskQueue.EnqueueTask(task, toHead);
                return threadInfo.ThreadId;
            }
        }

        private static void RunWorker(object parameter)
        {
            var threadInfo = (ThreadInfo)parameter;
            while (!TryRetire(threadInfo))
            {
                var task = threadInfo.TaskQueue.DequeueTask();
                if (task == null)
                {
                    continue;
                }

                var start = Kernel32Api.GetPerformanceCounter();
                try
                {
                    if (task.CanBeExecuted)
                    {
                        task.Run();
                        task.Wait();
                    }
                }
                catch (Exception ex)
                {
                    CommonLogger.Warn(Formatter4, "ThreadPool", ex.Message, ex.StackTrace, ex.InnerException?.Message);
                }
                finally
                {
                    threadInfo.SpanTime += Kernel32Api.GetPerformanceCounter() - start;
                    task.Dispose();
                }
            }
        }

        /// <summary>
        /// Under the pool lock, so no task can be queued on a worker that is ending.
        /// </summary>
        private static bool TryRetire(ThreadInfo threadInfo)
        {
            lock (Lock)
            {
                if (!threadInfo.CanKill || threadInfo.TaskQueue.GetQueuedTaskCount() > 0)
                {
                    return false;
                }
                Threads.Remove(threadInfo.ThreadId);
                threadInfo.TaskQueue.Dispose();
                threadInfo.TaskQueue = null;
                return true;
            }
        }
    }
}
