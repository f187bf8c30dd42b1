/*
 * States a queued task passes through; Pending is 0 and PassedNotRemove is 4.
 */
namespace Tutor.Foundation.Thread
{
    public enum TaskExecutionState
    {
        Pending,
        Running,
        Error,
        Completed,
        PassedNotRemove
    }
}
