/*
 * Tiered pool: queue a TierWorkItemBase, optionally with an updateTier flag, or build one from a
 * work action, a cancel action, a Tier and a token.
 */
namespace Tutor.Foundation.ThreadManager.Interface
{
    using System;

    public interface ITierThreadPool : IWorkItemClearable
    {
        void QueueWorkItem(TierWorkItemBase workItem);
        void QueueWorkItem(TierWorkItemBase workItem, bool updateTier);
        void QueueWorkItem(Action workAction, Action cancelAction, Tier tier, object token);
    }
}
