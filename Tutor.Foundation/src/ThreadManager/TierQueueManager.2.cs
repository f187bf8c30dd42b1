/*
 * Keeps pending work items in one queue per tier and tracks running ones in an executing queue. A
 * semaphore counts pending items: each enqueue releases it once and each pick or tier move
 * consumes one. Workers call PickWorkItem, which takes the first non-null item from the tiers in
 * enum order and marks it executing. When queueing pushes the executing count up to the quota,
 * Sacrifice may cancel the lowest-priority running item and requeue it.
 */
using System.Threading;

using System.Collections.Generic;

using Tutor.Foundation.ThreadManager.Interface;

using Tutor.Foundation.NativeApi;



namespace Tutor.Foundation.ThreadManager

{

  internal sealed class TierQueueManager : System.IDisposable

  {

    private const int DefaultWaitIntervalInMillisecond = 1000;

    public void QueueWorkItem(TierWorkItemBase workItem, int quota, bool updateTier = true)

    {

      this.QueueWorkItem(workItem, updateTier);

      // For example, with quota 4 and four items executing, Sacrifice runs and may preempt one of
      // them.
      if (this.ExecutingQueueCount >= quota)

        this.Sacrifice();

    }

    public TierWorkItemBase PickWorkItem()

    {

      var workItem = (TierWorkItemBase) null;

      if (this.QueuedWorkItemsSemaphore.SafeWaitHandle.IsClosed)

        return (TierWorkItemBase) null;

      // Waits up to one second for a pending item; on timeout null is returned and the caller
      // polls again.
      if (this.QueuedWorkItemsSemaphore.WaitOne(1000))

      {

        lock (this.TierQueues)

        {

          // Enum.GetValues returns tiers sorted by value, so lower-valued tiers are served first.
          foreach (Tier tier in System.Enum.GetValues(typeof (Tier)))

          {

            if (this.TierQueues.ContainsKey(tier))

            {

              workItem = this.TierQueues[tier].Dequeue();

              if (workItem != null)

              {

                this.ExecutingQueue.AddWorkItem(workItem);

                break;

              }

            }

          }

        }

      }

      return workItem;

    }

    public void ClearAllWorkItem()

    {

      lock (this.TierQueues)

      {

        foreach (TierQueue tierQueue in this.TierQueues.Values)

          tierQueue.ClearAll();

      }

      // Executing items are cancelled too; unlike CancelAllExecuting, they are not requeued.
      this.ExecutingQueue.CancelAll();

    }

    public void CancelAllExecuting()

    {

      // Cancelled items go back into their tier queues so they rerun after a pause ends.
      this.ExecutingQueue.CancelAll().ForEach((System.Action<TierWorkItemBase>) (workItem => this.QueueWorkItem(workItem, true)));

    }

    internal void QueueWorkItem(TierWorkItemBase workItem, bool updateTier = true)

    {

      // An item whose token is already executing is not queued a second time.
      if (this.ExecutingQueue.Contains(workItem, updateTier))

        return;

      TierQueue originTierQueue;

      TierWorkItemBase pendingWorkItem = this.GetPendingWorkItem(workItem.Token, out originTierQueue);

      if (pendingWorkItem == null)

      {

        this.AddToTierQueue(workItem);

      }

      else

      {

        // Same-token duplicates at the same tier are dropped.
        if (pendingWorkItem.Tier == workItem.Tier || this.QueuedWorkItemsSemaphore.SafeWaitHandle.IsClosed)

          return;

        // Taking one semaphore count before removing the old entry keeps the count equal to
        // pending items, since AddToTierQueue releases one. If the wait times out, the item stays
        // at its old tier.
        if (updateTier && this.QueuedWorkItemsSemaphore.WaitOne(1000))

        {

          originTierQueue.Remove(pendingWorkItem);

          this.AddToTierQueue(workItem);

        }

      }

    }

    internal bool Sacrifice()

    {

      TierWorkItemBase leastPriorityWorkItem = this.ExecutingQueue.LeastPriorityWorkItem;

      if (leastPriorityWorkItem == null)

        return false;

      lock (this.TierQueues)

      {

        foreach (Tier tier in System.Enum.GetValues(typeof (Tier)))

        {

          // Preemption happens only when some lower-valued tier than the victim's has pending
          // work.
          if (tier < leastPriorityWorkItem.Tier && this.TierQueues.ContainsKey(tier) && this.TierQueues[tier].PendingCount > 0)

          {

            leastPriorityWorkItem.Cancel();

            // The cancelled item is requeued so it runs again once a worker is free.
            this.QueueWorkItem(leastPriorityWorkItem);

            return true;

          }

        }

        return false;

      }

    }

    private void AddToTierQueue(TierWorkItemBase workItem)

    {

      lock (this.TierQueues)

      {

        if (!this.TierQueues.ContainsKey(workItem.Tier))

          this.TierQueues.Add(workItem.Tier, new TierQueue());

        // Records when the item entered its queue, read from a performance counter.
        workItem.PendingTime = Kernel32Api.GetPerformanceCounter();

        this.TierQueues[workItem.Tier].Enqueue(workItem);

        this.QueuedWorkItemsSemaphore.Release();

      }

    }

    private TierWorkItemBase GetPendingWorkItem(object token, out TierQueue originTierQueue)

    {

      TierWorkItemBase workItem = (TierWorkItemBase) null;

      originTierQueue = (TierQueue) null;

      lock (this.TierQueues)

      {

        foreach (TierQueue tierQueue in this.TierQueues.Values)

        {

          workItem = tierQueue.GetWorkItem(token);

          if (workItem != null)

          {

            originTierQueue = tierQueue;

            break;

          }

        }

      }

      return workItem;

    }

    internal int ExecutingQueueCount

    {

      get

      {

        return this.ExecutingQueue.Count;

      }

    }

    internal readonly Dictionary<Tier, TierQueue> TierQueues = new Dictionary<Tier, TierQueue>();

    internal readonly Semaphore QueuedWorkItemsSemaphore = new Semaphore(0, int.MaxValue);

    internal readonly TierExecutingQueue ExecutingQueue = new TierExecutingQueue();

    public void Dispose()

    {

      this.ClearAllWorkItem();

      this.QueuedWorkItemsSemaphore.Dispose();

    }

  }

}
