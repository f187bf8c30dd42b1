/*
 * Keeps a list of tasks shared between threads, guarded by a Win32 mutex, with a semaphore that
 * gains one permit per enqueued task. Producers append or prepend under the mutex and then release
 * the semaphore. A consumer in DequeueTask takes the mutex, and while the list is empty it hands
 * the mutex back and waits on the semaphore in one step, then retakes the mutex and checks again.
 * Clearing, counting and duplicate removal also run under the mutex, and errors inside these
 * operations are logged as warnings rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Tutor.Foundation.NativeApi;
using Tutor.Foundation.Util;
using static Tutor.Foundation.Util.Logger;

namespace Tutor.Foundation.Thread
{
    /// <summary>
    /// 任务队列
    /// </summary>
    public class SafetyQueue<TQueuedTask> : IDisposable where TQueuedTask : IQueuedTask
    {
        /// <summary>
        /// Milliseconds. DequeueTask waits this long on the semaphore per loop turn, and
        /// GetQueuedTaskCount waits this long for the mutex.
        /// </summary>
        private const int ShortWait = 1000;
        #region attrs

        /// <summary>
        /// Guards every read and write of _tasks; as a mutex it must be released by the same thread
        /// that took it.
        /// </summary>
        private readonly Mutex _mutex = new Mutex();
        /// <summary>
        /// Starts at zero with no practical ceiling, and each enqueued task adds one permit that
        /// can wake a consumer waiting in DequeueTask.
        /// </summary>
        private readonly Semaphore _semaphore = new Semaphore(0, int.MaxValue);
        private readonly List<TQueuedTask> _tasks = new List<TQueuedTask>();

        #endregion
        #region Dispose
        /// <summary>
        /// 析构函数
        /// </summary>
        ~SafetyQueue()
        {
            Dispose(false);
        }

        private bool _disposed = false;
        
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Handles are released only through Dispose(); the finalizer passes false and so does
            // nothing here, and _disposed makes repeat calls no-ops.
            if (disposing && !_disposed)
            {
                _disposed = true;
                _semaphore.DisposeMe();
                _mutex.DisposeMe();
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// 插入任务，并增加信号量
        /// </summary>
        public void EnqueueTask(TQueuedTask task, bool head = false)
        {
            // With head set, the task jumps ahead of all queued ones, because DequeueTask always
            // takes the first element.
            _mutex.WaitOne();
            try
            {
                if (head)
                {
                    _tasks.Insert(0, task);
                }
                else
                {
                    _tasks.Add(task);
                }

            }
            catch (Exception ex)
            {
                CommonLogger.Warn(Formatter4, "SafetyQueue", ex.Message, ex.StackTrace, ex.InnerException?.Message);
            }
            finally
            {
                // The mutex is released before the permit, so a consumer woken by the permit can
                // take the lock at once.
                _mutex.ReleaseMutex();
                _semaphore.Release();
            }
        }

        public void EnqueueTasks(IEnumerable<TQueuedTask> tasks, bool toHead = false)
        {
            _mutex.WaitOne();
            // Starts at 1, so a failure before the count is taken still releases one permit, as
            // EnqueueTask does.
            int semaphoreCount = 1;
            try
            {
                if (toHead)
                {
                    _tasks.InsertRange(0, tasks);
                }
                else
                {
                    _tasks.AddRange(tasks);
                }

                semaphoreCount = tasks.Count();
            }
            catch (Exception ex)
            {
                CommonLogger.Warn(Formatter4, "SafetyQueue", ex.Message, ex.StackTrace, ex.InnerException?.Message);
            }
            finally
            {
                _mutex.ReleaseMutex();
                // Release(0) would throw, so an empty batch releases nothing; a batch of three
                // tasks releases three permits.
                if (semaphoreCount > 0)
                {
                    _semaphore.Release(semaphoreCount);
                }
            }
        }

        /// <summary>
        /// 出队。取出队头任务
        /// </summary>
        public TQueuedTask DequeueTask(TQueuedTask defalutValue = default(TQueuedTask), int wait = -1)
        {
            bool isLocked = true;
            var result = defalutValue;
            try
            {
                // wait bounds only this first acquisition, and on timeout the caller's default
                // value comes back.
                if (!_mutex.WaitOne(wait))
                {
                    return result;
                }
                // Once the lock is held, this loop does not honour wait: it keeps cycling until a
                // task is present.
                while (_tasks.Count == 0)
                {
                    isLocked = false;
                    // Releases the mutex and waits up to ShortWait for a permit as one atomic
                    // call, so no enqueue can slip in between unlocking and waiting. Whether a
                    // permit arrives or the wait times out, the loop retakes the mutex and checks
                    // the list again.
                    Kernel32Api.SignalObjectAndWait(_mutex.SafeWaitHandle, _semaphore.SafeWaitHandle, ShortWait, false);
                    if (_mutex.WaitOne())
                    {
                        isLocked = true;
                    }
                }
                
                result = _tasks.First();
                defalutValue.DisposeMe();
                // Remove drops the first element equal to result, which is the head just read.
                _tasks.Remove(result);
                if (isLocked)
                {
                    _mutex.ReleaseMutex();
                }
            }
            catch (Exception ex)
            {
                if (isLocked)
                {
                    _mutex.ReleaseMutex();
                }

                CommonLogger.Warn(Formatter4, "SafetyQueue", ex.Message, ex.StackTrace, ex.InnerException?.Message);
            }

            return result;
        }

        public void RemoveAllTasks(int wait = -1)
        {
            bool isLocked = false;
            try
            {
                if (!_mutex.WaitOne(wait))
                {
                    return;
                }
                isLocked = true;
                _tasks.Clear();
            }
            catch (Exception ex)
            {
                CommonLogger.Warn(Formatter4, "SafetyQueue", ex.Message, ex.StackTrace, ex.InnerException?.Message);
            }
            finally
            {
                if (isLocked)
                {
                    _mutex.ReleaseMutex();
                }
            }
        }

        public int GetQueuedTaskCount()
        {
            int result = 0;
            bool isLocked = false;
            try
            {
                // If the lock isn't gained within a second, 0 is returned, the same value as for
                // an empty queue.
                if (!_mutex.WaitOne(ShortWait))
                {
                    return result;
                }
                isLocked = true;
                result = _tasks.Count;
                _mutex.ReleaseMutex();
            }
            catch (Exception ex)
            {
                if (isLocked)
                {
                    _mutex.ReleaseMutex();
                }

                CommonLogger.Warn(Formatter4, "SafetyQueue", ex.Message, ex.StackTrace, ex.InnerException?.Message);
            }

            return result;
        }

        public void RemoveDuplicatedTasks(string uniqueId, int wait = -1)
        {
            bool isLocked = false;
            try
            {
                if (!_mutex.WaitOne(wait))
                {
                    return;
                }
                isLocked = true;
                
                // Copied with ToList so that _tasks can change during removal; string.Equals also
                // treats two null ids as a match.
                var duplicatedCollection = _tasks.Where(task => string.Equals(task.UniqueId, uniqueId)).ToList();
                while (duplicatedCollection.Any())
                {
                    var task = duplicatedCollection.First();
                    _tasks.Remove(task);
                    duplicatedCollection.Remove(task);
                    // Removed duplicates are disposed here, so callers must not use them
                    // afterwards.
                    task.DisposeMe();
                }
            }
            catch (Exception ex)
            {
                CommonLogger.Warn(Formatter4, "SafetyQueue", ex.Message, ex.StackTrace, ex.InnerException?.Message);
            }
            finally
            {
                if (isLocked)
                {
                    _mutex.ReleaseMutex();
                }
            }
        }
        #endregion
    }
}
