/*
 * Runs one unit of work in a fixed order: the optional start handler, then the execute handler
 * (which is given the task itself), then a completed message to the optional complete handler. Any
 * exception is logged and turned into a faulted message for the optional error handler. Whatever
 * path is taken, the event is set last, so every caller blocked in Wait resumes. Dispose releases
 * that event once.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Tutor.Foundation.Thread;
using Tutor.Foundation.Util;
using Tutor.Logic.Message;

namespace Tutor.Logic.ThreadTask
{
    /// <summary>
    ///     A queued unit of work that runs its handlers in order and
    ///     signals its waiters when execution has finished.
    /// </summary>
    public class QueuedTask : IQueuedTask, IDisposable
    {
        #region Properties

        public Action StartHandler { get; set; }
        public Action<BaseMessage> CompleteHandler { get; set; }
        public Action<BaseMessage> ErrorHandler { get; set; }
        public Action<object> ExecuteHandler { get; set; }
        public ManualResetEvent Locker { get; set; }

        public QueuedTask ()
        {
            // The event starts unsignaled, so Wait blocks until Run reaches its finally block.
            // Because it resets only manually, it stays set afterwards, and later Wait calls
            // return at once.
            Locker = new ManualResetEvent(false);
            CanBeExecuted = true;
        }

        public virtual void Run ()
        {
            try
            {
                if(StartHandler != null)
                    StartHandler.Invoke();
                // If ExecuteHandler is null, the resulting exception takes the faulted path like
                // any other error.
                ExecuteHandler.Invoke(this);
                if(CompleteHandler != null)
                    CompleteHandler.Invoke(new TaskMessage { ExecutionState = TaskExecutionState.Completed });
            }
            catch (Exception ex)
            {
                // An exception thrown by CompleteHandler also lands here, so the error handler can
                // run after the complete handler.
                Logger.CommonLogger.Error(Logger.Formatter4, "QueuedTask", ex.Message, ex.StackTrace, ex.InnerException?.Message);
                if (ErrorHandler != null)
                    ErrorHandler.Invoke(new TaskMessage { ExecutionState = TaskExecutionState.Error });
            }
            finally
            {
                Locker.Set();
            }
        }

        public bool Wait ()
        {
            // There is no timeout: this returns true once Run has finished, and blocks
            // indefinitely if Run is never called.
            return Locker.WaitOne(Timeout.Infinite);
        }

        #endregion

        #region Task Identity

        public string TaskName { get; set; }

        public string UniqueId { get; set; }

        public bool CanBeExecuted { get; set; }

        #endregion

        #region Destructor

        ~QueuedTask ()
        {
            Dispose(false);
        }

        public void Dispose ()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected bool _disposed;

        protected virtual void Dispose (bool disposing)
        {
            if (disposing)
            {
                // The flag makes repeated Dispose calls release the event only once, and the
                // finalizer path does nothing.
                if (!_disposed)
                {
                    _disposed = true;
                    SafeDisposer<ManualResetEvent>.DisposeMe(Locker);
                }
            }
        }

        #endregion
    }
}
