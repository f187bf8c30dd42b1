// Stand-in for the outside library SmartThreadPool (Amib.Threading): only the members this project calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Amib.Threading
{
    /// <summary>
    /// Runs at most concurrency items at once on the .NET thread pool. Waiting items start in
    /// priority order, and in queue order within a priority.
    /// </summary>
    internal sealed class WorkItemsGroup : IWorkItemsGroup
    {
        private readonly object _lock = new object();
        private readonly int _concurrency;
        private readonly SortedDictionary<WorkItemPriority, Queue<Action>> _waiting =
            new SortedDictionary<WorkItemPriority, Queue<Action>>();
        private int _running;

        public WorkItemsGroup(int concurrency)
        {
            _concurrency = Math.Max(1, concurrency);
        }

        public void QueueWorkItem(Action action)
        {
            QueueWorkItem(action, WorkItemPriority.Normal);
        }

        public void QueueWorkItem(Action action, WorkItemPriority priority)
        {
            lock (_lock)
            {
                if (!_waiting.TryGetValue(priority, out var queue))
                {
                    queue = new Queue<Action>();
                    _waiting.Add(priority, queue);
                }
                queue.Enqueue(action);
                if (_running >= _concurrency)
                {
                    return;
                }
                _running++;
            }
            ThreadPool.QueueUserWorkItem(_ => RunWaitingItems());
        }

        /// <summary>
        /// One runner keeps taking the most urgent waiting item until none is left.
        /// </summary>
        private void RunWaitingItems()
        {
            while (true)
            {
                Action action = null;
                lock (_lock)
                {
                    foreach (var queue in _waiting.Values.Reverse())
                    {
                        if (queue.Count > 0)
                        {
                            action = queue.Dequeue();
                            break;
                        }
                    }
                    if (action == null)
                    {
                        _running--;
                        return;
                    }
                }
                try
                {
                    action();
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
