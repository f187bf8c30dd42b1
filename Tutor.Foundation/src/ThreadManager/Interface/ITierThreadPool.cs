/*
 * Queues work by tier, either as a work item with an optional UpdateOption or as a pair of work
 * and cancel actions. Every C# enum meets TTier's constraints.
 */
using System;

namespace Tutor.Foundation.ThreadManager.Interface
{
    public interface ITierThreadPool<TTier> : IWorkItemClearable where TTier: IComparable, IFormattable
    {
        void QueueWorkItem(TierWorkItemBase<TTier> workItem);

        void QueueWorkItem(TierWorkItemBase<TTier> workItem, UpdateOption updateOption);

        void QueueWorkItem(Action workAction, Action cancelAction, TTier tier, object token);
    }
}
