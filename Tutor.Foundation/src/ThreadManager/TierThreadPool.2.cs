using Tutor.Foundation.ThreadManager.Interface;

using System;



namespace Tutor.Foundation.ThreadManager

{

  /// <summary>
  /// Runs prioritized work items on the consumer base class, which pulls each next item through the
  /// PickWorkItem override. Queueing passes the pool's Concurrency as the quota, so a new item can
  /// preempt a lower-priority running one. Pausing cancels running items and puts them back in
  /// their queues.
  /// </summary>
  public class TierThreadPool : ConcurrentThreadPoolConsumer<TierWorkItemBase>, ITierThreadPool, IWorkItemClearable

  {

    private readonly TierQueueManager tierQueueManager = new TierQueueManager();



    /// <summary>
    /// Passes 4 to the base consumer constructor.
    /// </summary>
    public TierThreadPool(): base(4)

    {

    }



    public void QueueWorkItem(Action workAction, Action cancelAction, Tier tier, object token)

    {

      // Wraps the two actions in a TierWorkItem, so the token alone decides whether it duplicates
      // queued or running work.
      this.QueueWorkItem(new TierThreadPool.TierWorkItem(workAction, cancelAction, tier, token));

    }



    public void QueueWorkItem(TierWorkItemBase workItem, bool updateTier)

    {

      this.tierQueueManager.QueueWorkItem(workItem, (int) this.Concurrency, updateTier);

    }



    public void QueueWorkItem(TierWorkItemBase workItem)

    {

      this.tierQueueManager.QueueWorkItem(workItem, (int) this.Concurrency);

    }



    public void ClearAllWorkItem()

    {

      this.tierQueueManager.ClearAllWorkItem();

    }



    public void Pause()

    {

      this.PauseSchedule();

    }



    public void Resume()

    {

      this.ResumeSchedule();

    }



    protected override TierWorkItemBase PickWorkItem()

    {

      return this.tierQueueManager.PickWorkItem();

    }



    protected override void Dispose(bool disposing) {

      // The base class is disposed first; the queue manager's work is cleared and its semaphore
      // disposed only on explicit disposal.
      base.Dispose(disposing);

      if (!disposing)

        return;

      this.tierQueueManager.Dispose();

    }



    protected override void SchedulePaused()

    {

      // Running items are cancelled and requeued before the base class completes the pause.
      this.tierQueueManager.CancelAllExecuting();

      base.SchedulePaused();

    }

    internal class TierWorkItem : TierWorkItemBase

    {

      internal Action _workAction { get; set; }

      internal Action _cancelAction { get; set; }



      public TierWorkItem(Action workAction, Action cancelAction, Tier tier, object token) : base(token)

      {

        this._workAction = workAction;

        this._cancelAction = cancelAction;

        Tier = tier;

      }



      /// <summary>
      /// Runs the supplied work action; TierWorkItemBase.Run adds the timing and post-run callbacks
      /// around it.
      /// </summary>
      protected internal override void DoWork()

      {

        this._workAction();

      }



      protected internal override void DoCancel()

      {

        this._cancelAction();

      }

    }

  }

}
