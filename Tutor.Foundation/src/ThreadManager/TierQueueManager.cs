/*
 * Keeps pending work items in one queue per tier, hands them to workers in tier priority order and
 * tracks which items are running. A semaphore counts pending items. PickWorkItem waits on it
 * before taking the lock, and AddToTierQueue releases it once per item enqueued. QueueWorkItem
 * merges an item whose token matches a pending one, either moving the pending item to the new tier
 * or replacing it. Once running items reach the concurrency limit, TrySacrifice cancels the lowest
 * running item if a strictly higher tier has work waiting, and the cancel handler set in
 * PickWorkItem requeues it. Every method here touches the queues while holding QueueLock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Tutor.Foundation.NativeApi;
using Tutor.Foundation.ThreadManager.Interface;

namespace Tutor.Foundation.ThreadManager
{
  internal sealed class TierQueueManager<TTier> : IDisposable where TTier : IComparable, IFormattable
    {
        private const int DefaultWaitIntervalInMillisecond = 1000;
        private const int NoBlockTimeout = 0;
        internal readonly object QueueLock = new object();
        internal readonly Dictionary<TTier, TierQueue<TTier>> TierQueues = new Dictionary<TTier, TierQueue<TTier>>();
        /// <summary>
        /// Its count is kept equal to the number of enqueued items. That is why an update that
        /// removes and re-adds a pending item first takes one count back.
        /// </summary>
        internal readonly Semaphore QueuedWorkItemsSemaphore = new Semaphore(0, int.MaxValue);
        internal readonly TierExecutingQueue<TTier> ExecutingQueue = new TierExecutingQueue<TTier>();

        internal TierQueueManager(int concurrency = 4)
        {
            _concurrency = concurrency;
        }

        private bool _disposed;
        private int _concurrency;

        public TierWorkItemBase<TTier> PickWorkItem()
        {
            if (_disposed) return null;
            TierWorkItemBase<TTier> workItem = null;
            // Blocks for up to one second; if nothing was queued in that time the caller gets
            // null.
            if (!QueuedWorkItemsSemaphore.WaitOne(DefaultWaitIntervalInMillisecond))
                return workItem;
            lock (QueueLock)
            {
                // Takes the first item from the highest-priority tier that has one.
                foreach (var tier in TierWorkItemBase<TTier>.TierPriorityOrder)
                {
                    if (TierQueues.ContainsKey(tier))
                    {
                        workItem = TierQueues[tier].Dequeue();
                        if (workItem != null)
                            break;
                    }
                }
                if (workItem == null)
                    return null;
                ExecutingQueue.AddWorkItem(workItem);
                // If this item is cancelled while running, the handler puts it back into the queue
                // for its current tier under the lock.
                workItem.InternalPostCancel += () =>
                {
                    lock (QueueLock)
                    {
                        AddToTierQueue(workItem);
                    }
                };
                // Taking an item may fill every slot, so a lower-tier runner may now have to
                // yield.
                TrySacrifice();
            }
            return workItem;
        }

        public void ClearAllWorkItem()
        {
            lock (QueueLock)
            {
                foreach (var pair in TierQueues.Values)
                {
                    pair.ClearAll();
                }
                ExecutingQueue.CancelAll();
            }
        }

        public void CancelAllExecuting()
        {
            lock (QueueLock)
            {
                ExecutingQueue.CancelAll().ForEach(workItem =>
                {
                    QueueWorkItem(workItem);
                });
            }
        }

        internal bool QueueWorkItem(TierWorkItemBase<TTier> workItem, UpdateOption updateOption = UpdateOption.UpdateTier)
        {
            if (_disposed)
                throw new ObjectDisposedException(GetType().FullName);
            lock (QueueLock)
            {
                // An item the executing queue reports as running under this option is not queued
                // again.
                if (ExecutingQueue.Contains(workItem, updateOption))
                    return false;
                TierWorkItemBase<TTier> queuedWorkItem = null;
                TierQueue<TTier> originTierQueue;
                queuedWorkItem = GetPendingWorkItem(workItem.Token, out originTierQueue);
                if (queuedWorkItem == null)
                {
                    AddToTierQueue(workItem);
                    TrySacrifice();
                    return true;
                }
                // Same token and same tier means the pending item already covers the request, so
                // nothing changes.
                if (queuedWorkItem.CompareTo(workItem.Tier) == 0)
                    return false;
                // The semaphore is closed once Dispose has run, so no update is attempted.
                if (QueuedWorkItemsSemaphore.SafeWaitHandle.IsClosed)
                    return false;
                if (updateOption == UpdateOption.UpdateTier)
                {
                    // Takes back one count without blocking, because AddToTierQueue below releases
                    // one for the same item.
                    QueuedWorkItemsSemaphore.WaitOne(NoBlockTimeout);
                    originTierQueue.Remove(queuedWorkItem);
                    queuedWorkItem.Tier = workItem.Tier;
                    AddToTierQueue(queuedWorkItem);
                    TrySacrifice();
                }
                else if (updateOption == UpdateOption.ReplaceOld)
                {
                    QueuedWorkItemsSemaphore.WaitOne(NoBlockTimeout);
                    originTierQueue.Remove(queuedWorkItem);
                    AddToTierQueue(workItem);
                    // Forwards the new item's events to the old item's subscribers, so they are
                    // still notified.
                    workItem.PostRun += queuedWorkItem.PublicPostRun;
                    workItem.PostCancel += queuedWorkItem.PublicPostCancel;
                    TrySacrifice();
                }
                // Only a brand-new token returns true; every merge returns false.
                return false;
            }
        }

        internal bool TrySacrifice()
        {
            // Pre-emption only happens when every slot is used; with concurrency 4, three runners
            // never trigger it.
            if (ExecutingQueue.Count < _concurrency)
                return false;
            var workItem = ExecutingQueue.LeastPriorityWorkItem;
            if (workItem == null)
                return false;
            foreach (var tier in TierWorkItemBase<TTier>.TierPriorityOrder)
            {
                // Tiers are walked from the highest priority, and the walk stops at the runner's
                // own tier. Example with tiers 0, 1 and 2 in descending order and a runner at tier
                // 1: for tier 2, CompareTo gives -1, negated to 1, so tier 2 is checked for
                // pending work before the loop breaks at tier 1.
                if (workItem.CompareTo(tier) <= 0)
                {
                    break;
                }
                if (TierQueues.ContainsKey(tier) && TierQueues[tier].PendingCount > 0)
                {
                    // Cancel runs the InternalPostCancel handler attached in PickWorkItem, which
                    // requeues the item, so QueueWorkItem then finds it pending at the same tier.
                    // Monitor locks are reentrant, so the nested lock does not deadlock.
                    workItem.Cancel();
                    QueueWorkItem(workItem);
                    return true;
                }
            }
            return false;
        }

        private void AddToTierQueue(TierWorkItemBase<TTier> workItem)
        {
            if (!TierQueues.ContainsKey(workItem.Tier))
            {
                TierQueues.Add(workItem.Tier, new TierQueue<TTier>());
            }
            // This performance-counter stamp breaks ties within a tier, so earlier items come
            // first.
            workItem.PendingTime = Kernel32Api.GetPerformanceCounter();
            TierQueues[workItem.Tier].Enqueue(workItem);
            QueuedWorkItemsSemaphore.Release();
        }

        private TierWorkItemBase<TTier> GetPendingWorkItem(object token, out TierQueue<TTier> originTierQueue)
        {
            TierWorkItemBase<TTier> queuedWorkItem = null;
            originTierQueue = null;
            // Searches every tier queue and returns the first match. Both outputs are null when no
            // queue holds the token.
            foreach (var tierQueue in TierQueues.Values)
            {
                queuedWorkItem = tierQueue.GetWorkItem(token);
                if (queuedWorkItem != null)
                {
                    originTierQueue = tierQueue;
                    break;
                }
            }
            return queuedWorkItem;
        }

        public void Dispose()
        {
            if (_disposed)
                return;
            // Set first, so from here on PickWorkItem returns null and QueueWorkItem throws.
            _disposed = true;
            ClearAllWorkItem();
            QueuedWorkItemsSemaphore.Dispose();
        }
    }
}
