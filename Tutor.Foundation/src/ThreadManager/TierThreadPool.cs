/*
 * Exposes the tier scheduler as a thread pool. The base consumer pulls work through the
 * PickWorkItem override, while queuing and clearing go to one TierQueueManager sized to the base
 * concurrency of 4. Pausing cancels the running items and puts them back into their tier queues.
 */
using System;
using Tutor.Foundation.Interface;
using Tutor.Foundation.ThreadManager.Interface;

namespace Tutor.Foundation.ThreadManager
{
    public class TierThreadPool<TTier> : ConcurrentThreadPoolConsumer<TierWorkItemBase<TTier>>, IWorkItemClearable, ITierThreadPool<TTier>
        where TTier : IComparable, IFormattable
    {
        public TierThreadPool() : base(4) {
            // Created after base(4) has run, so it uses the concurrency the base reports.
            tierQueueManager = new TierQueueManager<TTier>(base.Concurrency);
        }

        private readonly TierQueueManager<TTier> tierQueueManager = null;

        public IRealTimeLogger RealTimeLogger { get; set; }

        public void QueueWorkItem(Action workAction, Action cancelAction, TTier tier, object token)
        {
            // Wraps the delegates in a TierWorkItem and queues it with the default UpdateTier
            // merge. The merge result is discarded.
            QueueWorkItem(new TierWorkItem(workAction, cancelAction, tier, token));
        }

        public void QueueWorkItem(TierWorkItemBase<TTier> workItem, UpdateOption updateOption)
        {
            tierQueueManager.QueueWorkItem(workItem, updateOption);
        }

        public void QueueWorkItem(TierWorkItemBase<TTier> workItem)
        {
            tierQueueManager.QueueWorkItem(workItem);
        }

        public void ClearAllWorkItem()
        {
            tierQueueManager.ClearAllWorkItem();
        }

        public void Pause()
        {
            PauseSchedule();
        }

        public void Resume()
        {
            ResumeSchedule();
        }

        protected override TierWorkItemBase<TTier> PickWorkItem()
        {
            // The null-conditional returns null if this is called before the constructor body has
            // assigned the manager.
            return tierQueueManager?.PickWorkItem();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                tierQueueManager.Dispose();
            }
        }

        protected override void SchedulePaused()
        {
            // Running items are cancelled and requeued before the base handles the pause.
            tierQueueManager.CancelAllExecuting();
            base.SchedulePaused();
        }

        internal class TierWorkItem : TierWorkItemBase<TTier>
        {

            internal System.Action _workAction { get; set; }
            internal System.Action _cancelAction { get; set; }
            public TierWorkItem(System.Action workAction, System.Action cancelAction, TTier tier, object token) : base(token)
            {
                _workAction = workAction;
                _cancelAction = cancelAction;
                // Overwrites the DefaultPriority value that the base property initializer set.
                Tier = tier;
            }

            protected internal override void DoWork()
            {
                _workAction();
            }

            protected internal override void DoCancel()
            {
                _cancelAction();
            }
        }
    }
}
