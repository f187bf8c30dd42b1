/*
 * The work items running on the pool's workers. An item leaves it when its run ends or when it
 * is cancelled; workers report the end of a run without holding the manager's QueueLock, so the
 * list has its own lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tutor.Foundation.ThreadManager.Interface;

namespace Tutor.Foundation.ThreadManager
{
    internal sealed class TierExecutingQueue<TTier> where TTier : IComparable, IFormattable
    {
        private readonly object _lock = new object();
        private readonly List<TierWorkItemBase<TTier>> _workItems = new List<TierWorkItemBase<TTier>>();

        public int Count
        {
            get
            {
                lock (_lock)
                {
                    return _workItems.Count;
                }
            }
        }

        /// <summary>
        /// The running item that sorts last: the lowest tier and, within it, the latest queued.
        /// </summary>
        public TierWorkItemBase<TTier> LeastPriorityWorkItem
        {
            get
            {
                lock (_lock)
                {
                    return _workItems.OrderBy(item => item).LastOrDefault();
                }
            }
        }

        /// <summary>
        /// Resets the item's internal hooks so that finishing or cancelling the run takes it out
        /// of this queue; the caller may chain more cancel handling after this.
        /// </summary>
        public void AddWorkItem(TierWorkItemBase<TTier> workItem)
        {
            lock (_lock)
            {
                _workItems.Add(workItem);
            }
            workItem.InternalPostRun = () => Remove(workItem);
            workItem.InternalPostCancel = () => Remove(workItem);
        }

        /// <summary>
        /// An item with the same token is running. With ReplaceOld the running one is cancelled
        /// and false is returned, so the new item gets queued.
        /// </summary>
        public bool Contains(TierWorkItemBase<TTier> workItem, UpdateOption updateOption)
        {
            List<TierWorkItemBase<TTier>> running;
            lock (_lock)
            {
                running = _workItems.Where(item => item.Equals(workItem)).ToList();
            }
            if (running.Count == 0)
            {
                return false;
            }
            if (updateOption != UpdateOption.ReplaceOld)
            {
                return true;
            }
            running.ForEach(item => item.Cancel());
            return false;
        }

        /// <summary>
        /// Cancels every running item without putting it back into a tier queue, and returns them.
        /// </summary>
        public List<TierWorkItemBase<TTier>> CancelAll()
        {
            List<TierWorkItemBase<TTier>> running;
            lock (_lock)
            {
                running = _workItems.ToList();
                _workItems.Clear();
            }
            foreach (var workItem in running)
            {
                workItem.InternalPostCancel = () => { };
                workItem.Cancel();
            }
            return running;
        }

        private void Remove(TierWorkItemBase<TTier> workItem)
        {
            lock (_lock)
            {
                _workItems.Remove(workItem);
            }
        }
    }
}
