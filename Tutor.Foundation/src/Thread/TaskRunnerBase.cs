/*
 * Defines a runner that exposes its scheduler and factory and offers non-blocking RunAsync and
 * blocking WaitSync, for actions and for functions that return values.
 */
using System;
using System.Threading.Tasks;

namespace Tutor.Foundation.Thread
{
    public abstract class TaskRunnerBase
    {
        public abstract TaskScheduler Scheduler { get; }
        public abstract TaskFactory Factory { get; }

        public abstract Task RunAsync(Action action);
        public abstract void WaitSync(Action action);
        public abstract Task<T> RunAsync<T>(Func<T> func);
        public abstract T WaitSync<T>(Func<T> func);
    }
}
