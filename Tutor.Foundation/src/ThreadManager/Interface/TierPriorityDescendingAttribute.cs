/*
 * Marks a tier enum with whether larger values mean higher priority. TierWorkItemBase reads it
 * once per tier type.
 */
using System;

namespace Tutor.Foundation.ThreadManager.Interface
{
    // When use TierThreadPool<TTier>, you need to implement the following TTier if you don't like to
    // use default tier priority.
    // set this attribute for the TierPriority enum descending or ascending
    // set DefaultValueAttribute for TierPriority enum default tier, default tier type is the lowest priority tier by default
    [AttributeUsage(AttributeTargets.Enum)]
    public class TierPriorityDescendingAttribute : Attribute
    {
        /// <summary>
        /// Applies when the enum has no such attribute, so the largest value runs first.
        /// </summary>
        public const bool DefaultDescending = true;
        public TierPriorityDescendingAttribute(bool descending = true)
        {
            Descending = descending;
        }
        public bool Descending { get; private set; }
    }
}
