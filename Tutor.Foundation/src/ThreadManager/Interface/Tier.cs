/*
 * Three tiers, 1 to 3, marked not descending. Third is the DefaultValue.
 */
using System.ComponentModel;

namespace Tutor.Foundation.ThreadManager.Interface
{
    [TierPriorityDescending(false)]
    [DefaultValue(Tier.Third)]
    public enum Tier
    {
        First = 1, Second = 2, Third = 3
    }
}
