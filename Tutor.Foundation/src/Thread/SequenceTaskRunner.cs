/*
 * Runs delegates one at a time, in queue order, on thread-pool threads. SequenceTaskRunner sends
 * every call through a TaskFactory bound to its own SequenceTaskScheduler. That scheduler lets
 * only one thread drain its queue at a time, guarded by the _taskRunning flag. QueueTask posts a
 * drain to the pool unless one is already running. A thread waiting on a task may instead drain
 * the queue inline until that task has run.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Tutor.Foundation.Thread
{

    public class SequenceTaskRunner : TaskRunnerBase
    {
        readonly SequenceTaskScheduler _scheduler = new SequenceTaskScheduler();

        public override TaskScheduler Scheduler
        {
            get
            {
                return _scheduler;
            }
        }

        readonly TaskFactory _factory;

        public override TaskFactory Factory
        {
            get
            {
                return _factory;
            }
        }

        public SequenceTaskRunner()
        {
            // Binding the factory to _scheduler makes every StartNew here go through the
            // single-file queue rather than the default scheduler.
            _factory = new TaskFactory(_scheduler);
        }

        

        public Task RunInSequenceAsync(Action action)
        {
            return _factory.StartNew(action);
        }


        /// <summary>
        /// Blocks until the action has run after everything queued before it; an exception from the
        /// action surfaces from Wait as an AggregateException.
        /// </summary>
        public void WaitBySequence(Action action)
        {
            RunInSequenceAsync(action).Wait();
        }


        public Task<T> RunInSequenceAsync<T>(Func<T> func)
        {
            return _factory.StartNew(func);
        }

        public T WaitBySequence<T>(Func<T> func)
        {
            return RunInSequenceAsync(func).Result;
        }
        public override Task RunAsync(Action action)
        {
            return RunInSequenceAsync(action);
        }

        public override void WaitSync(Action action)
        {
            WaitBySequence(action);
        }

        public override Task<T> RunAsync<T>(Func<T> func)
        {
            return RunInSequenceAsync(func);
        }

        public override T WaitSync<T>(Func<T> func)
        {
            return WaitBySequence(func);
        }
    }


    /// <summary>
    /// Keeps at most one thread executing queued tasks; whichever thread sets _taskRunning owns the
    /// drain until it clears the flag.
    /// </summary>
    class SequenceTaskScheduler : TaskScheduler
    {
        private readonly ConcurrentQueue<Task> _tasksQueue = new ConcurrentQueue<Task>();
        private readonly object _taskRunningLock = new object();
        private bool _taskRunning;

        public override int MaximumConcurrencyLevel
        {
            get { return 1; }
        }

        protected override void QueueTask(Task task)
        {
            lock (_tasksQueue)
            {
                _tasksQueue.Enqueue(task);
            }
            // A drain already underway will reach this task, so no new work item is posted.
            lock (_taskRunningLock)
            {
                if (_taskRunning)
                {
                    return;
                }
            }

            System.Threading.ThreadPool.UnsafeQueueUserWorkItem((_) =>
                                                {
                                                    RunAllQueuedTasks();
                                                }, null);
        }

        /// <summary>
        /// Called when a thread waits on a task; the waiting thread runs the queue from the front
        /// until it reaches that task, so earlier tasks still run first.
        /// </summary>
        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
        {
            if (!taskWasPreviouslyQueued)
            {
                lock (_tasksQueue)
                {
                    _tasksQueue.Enqueue(task);
                }
            }

            lock (_taskRunningLock)
            {
                // Another thread owns the drain, so report false and let the waiter block until
                // that drain runs the task.
                if (_taskRunning)
                {
                    return false;
                }
                _taskRunning = true;
            }


            bool released = false;
            try
            {

                while (true)
                {
                    Task queuedTask = null;

                    lock (_tasksQueue)
                    {
                        if (!_tasksQueue.TryDequeue(out queuedTask))
                        {
                            lock (_taskRunningLock)
                            {
                                _taskRunning = false;
                                released = true;
                            }
                            // The queue emptied without meeting the task, so it is reported as not
                            // run inline.
                            return false;
                        }
                    }
                    TryExecuteTask(queuedTask);
                    if (ReferenceEquals(queuedTask, task))
                    {
                        lock (_taskRunningLock)
                        {
                            _taskRunning = false;
                            released = true;
                        }
                        // Once the awaited task has run, the remaining tasks go to a fresh pool
                        // drain so the waiting caller can return at once.
                        System.Threading.ThreadPool.UnsafeQueueUserWorkItem((_) =>
                        {
                            RunAllQueuedTasks();
                        }, null);
                        return true;
                    }
                }
            }
            finally
            {
                lock (_taskRunningLock)
                {
                    if (!released)
                    {
                        _taskRunning = false;
                    }
                }
            }
        }

        /// <summary>
        /// Enumerating a ConcurrentQueue yields a snapshot of the pending tasks.
        /// </summary>
        protected override IEnumerable<Task> GetScheduledTasks()
        {
            return _tasksQueue;
        }

        /// <summary>
        /// Runs queued tasks until the queue is empty; returns false without running anything when
        /// another thread already owns the drain.
        /// </summary>
        private bool RunAllQueuedTasks()
        {
            lock (_taskRunningLock)
            {
                if (_taskRunning)
                {
                    return false;
                }
                _taskRunning = true;
            }
            bool released = false;
            try
            {
                while (true)
                {
                    Task queuedTask = null;
                    if (!_tasksQueue.TryDequeue(out queuedTask))
                    {
                        lock (_taskRunningLock)
                        {
                            if (_tasksQueue.IsEmpty)
                            {
                                _taskRunning = false;
                                released = true;
                                break;
                            }
                        }
                        continue;
                    }
                    TryExecuteTask(queuedTask);
                }
                return true;
            }
            finally
            {
                lock (_taskRunningLock)
                {
                    if (!released)
                    {
                        _taskRunning = false;
                    }
                }
            }
        }
    }
}
