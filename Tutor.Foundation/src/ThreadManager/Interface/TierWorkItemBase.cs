/*
 * Base for schedulable work items. Subclasses supply DoWork and DoCancel, and Run and Cancel wrap
 * them so the internal and public post hooks fire even when the work throws. A static constructor
 * works out the tier order and the default tier once per TTier, from attributes on the enum. Items
 * are identified by Token, which drives deduplication, and are ordered first by tier and then by
 * PendingTime.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Tutor.Foundation.ThreadManager.Interface
{
    public abstract class TierWorkItemBase<TTier> : IActionable, ICancellable, IComparable
        where TTier : IComparable, IFormattable
    {
        protected internal abstract void DoWork();
        protected internal abstract void DoCancel();

        static TierWorkItemBase() {
            var typeAttrs = TypeDescriptor.GetAttributes(typeof(TTier));
            var defaultAttr = (DefaultValueAttribute)typeAttrs[typeof(DefaultValueAttribute)];
            TierPriorityDescending = ((TierPriorityDescendingAttribute)typeAttrs[typeof(TierPriorityDescendingAttribute)])?.Descending ?? TierPriorityDescendingAttribute.DefaultDescending;
            // Enum.GetValues returns the values in ascending order, so TTier must be an enum. With
            // the default descending setting, the largest value comes first.
            var ascendingOrderTier = Enum.GetValues(typeof(TTier)).Cast<TTier>();
            if (TierPriorityDescending)
            {
                TierPriorityOrder = ascendingOrderTier.Reverse();
            }
            else
            {
                TierPriorityOrder = ascendingOrderTier;
            }
            if (defaultAttr != null)
            {
                DefaultPriority = (TTier)defaultAttr.Value;
            }
            else
            {
                // Without a DefaultValueAttribute, the default is the last tier in priority order,
                // which is the lowest.
                DefaultPriority = TierPriorityOrder.LastOrDefault();
            }
        }

        protected TierWorkItemBase(object token)
        {
            Token = token;
        }

        #region tier
        public static TTier DefaultPriority { get; private set; }
        public static bool TierPriorityDescending { get; private set; }
        public static IEnumerable<TTier> TierPriorityOrder { get; private set; }
        /// <summary>
        /// Starts at the static default. The queue manager overwrites it when it re-tiers a pending
        /// item.
        /// </summary>
        public TTier Tier { get; set; } = DefaultPriority;
        #endregion tier

        internal object Token { get; private set; }
        internal DateTime ExecutingTime { get; private set; }

        #region post action
        public delegate void PostActionDelegate();
        /// <summary>
        /// Starting with an empty handler means raising these events needs no null check.
        /// </summary>
        public event PostActionDelegate PostRun = delegate { };
        public event PostActionDelegate PostCancel = delegate { };
        internal Action InternalPostRun { get; set; }
        /// <summary>
        /// Run and Cancel invoke these without a null check, so they must be assigned before either
        /// is called.
        /// </summary>
        internal Action InternalPostCancel { get; set; }
        internal void PublicPostRun() => PostRun();
        internal void PublicPostCancel() => PostCancel();
        #endregion post action

        #region IActionable
        public void Run()
        {
            ExecutingTime = DateTime.Now;
            try
            {
                DoWork();
            }
            finally
            {
                // Runs even if DoWork throws; the exception still propagates once both hooks have
                // returned.
                InternalPostRun();
                PublicPostRun();
            }
        }
        #endregion IActionable

        #region ICancellable
        public void Cancel()
        {
            try
            {
                DoCancel();
            }
            finally
            {
                InternalPostCancel();
                PublicPostCancel();
            }
        }
        #endregion ICancellable

        #region priority queue 
        // To implement the prority queue, we sort the item based on 
        // 1) tier (higher priority first) and 
        // 2) pending time (first, last). 

        // For equality, we need to compare the token first 
        public override bool Equals(object obj)
        {
            var other = obj as TierWorkItemBase<TTier>;
            // Token must be non-null here and in GetHashCode. Two items with equal tokens count as
            // the same work.
            return other != null && Token.Equals(other.Token);
        }
        public override int GetHashCode()
        {
            return Token.GetHashCode();
        }

        internal long PendingTime { get; set; }
        public int CompareTo(object obj)
        {
            var other = obj as TierWorkItemBase<TTier>;
            if (other != null)
            {
                if (Equals(obj))
                    return 0;
                // Example in descending order: comparing tier 2 with tier 1 gives 1, negated to
                // -1, so the tier 2 item sorts first.
                int tierResult = Tier.CompareTo(other.Tier);
                if (TierPriorityDescending)
                    tierResult *= -1;
                if (tierResult < 0 || 
                    (tierResult == 0 && PendingTime < other.PendingTime))
                {
                    return -1;
                }
                // Distinct tokens never compare as 0, so a tie with equal PendingTime returns 1.
                return 1;
            }
            return -1;
        }

        public int CompareTo(TTier tier)
        {
            // A negative result means this item outranks the given tier; zero means it is in the
            // same tier.
            int tierResult = Tier.CompareTo(tier);
            if (TierPriorityDescending)
                tierResult *= -1;
            return tierResult;
        }
        #endregion priority queue
    }
}
