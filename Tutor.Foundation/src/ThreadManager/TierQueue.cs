/*
 * The pending work items of one tier, oldest first. TierQueueManager touches it only under its
 * QueueLock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tutor.Foundation.ThreadManager.Interface;

namespace Tutor.Foundation.ThreadManager
{
    internal sealed class TierQueue<TTier> where TTier : IComparable, IFormattable
    {
        private readonly List<TierWorkItemBase<TTier>> _workItems = new List<TierWorkItemBase<TTier>>();

        public int PendingCount => _workItems.Count;

        public void Enqueue(TierWorkItemBase<TTier> workItem)
        {
            _workItems.Add(workItem);
        }

        /// <summary>
        /// Takes the item with the earliest PendingTime, or null when the tier is empty.
        /// </summary>
        public TierWorkItemBase<TTier> Dequeue()
        {
            var workItem = _workItems.OrderBy(item => item.PendingTime).FirstOrDefault();
            if (workItem != null)
            {
                _workItems.Remove(workItem);
            }
            return workItem;
        }

        public TierWorkItemBase<TTier> GetWorkItem(object token)
        {
            return _workItems.FirstOrDefault(item => item.Token.Equals(token));
        }

        public void Remove(TierWorkItemBase<TTier> workItem)
        {
            _workItems.Remove(workItem);
        }

        public void ClearAll()
        {
            _workItems.Clear();
        }
    }
}
