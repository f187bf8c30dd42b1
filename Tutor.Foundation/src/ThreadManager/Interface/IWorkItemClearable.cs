/*
 * Base for pools that can drop every queued work item at once.
 */
namespace Tutor.Foundation.ThreadManager.Interface
{
    public interface IWorkItemClearable
    {
        void ClearAllWorkItem();
    }
}
