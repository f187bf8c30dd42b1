// Stand-in for the outside library SmartThreadPool (Amib.Threading): only the members this project calls.
using System;

namespace Amib.Threading
{
    public interface IWorkItemsGroup
    {
        void QueueWorkItem(Action action);

        void QueueWorkItem(Action action, WorkItemPriority priority);
    }
}
