/*
 * Pool that queues IActionable items and inherits ClearAllWorkItem.
 */
namespace Tutor.Foundation.ThreadManager.Interface
{
    public interface IActionableThreadPool : IWorkItemClearable
    {
        void QueueWorkItem(IActionable workItem);
    }
}
