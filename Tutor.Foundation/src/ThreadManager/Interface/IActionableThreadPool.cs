/*
 * Queues IActionable items and, through IWorkItemClearable, clears them all.
 */
namespace Tutor.Foundation.ThreadManager.Interface
{
    public interface IActionableThreadPool : IWorkItemClearable
    {
        void QueueWorkItem(IActionable workItem);
    }
}
