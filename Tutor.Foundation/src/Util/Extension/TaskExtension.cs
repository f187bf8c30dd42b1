/* Observes a task's exception so a fault is not rethrown as an unobserved task exception. */
using System.Threading.Tasks;

namespace Tutor.Foundation.Util.Extension
{
    public static class TaskExtension
    {
        public static void IgnoreExceptions(this Task task)
        {
            task?.ContinueWith(t => t.Exception, TaskContinuationOptions.OnlyOnFaulted | TaskContinuationOptions.ExecuteSynchronously);
        }
    }
}
