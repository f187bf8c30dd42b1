/*
 * A named, uniquely identified, disposable task that can be run, waited on and flagged as
 * executable.
 */
using System;

namespace Tutor.Foundation.Thread
{
    public interface IQueuedTask : IDisposable
    {
        void Run();

        bool Wait();

        string TaskName { get; set; }

        string UniqueId { get; set; }

        bool CanBeExecuted { get; set; }

    }
}
