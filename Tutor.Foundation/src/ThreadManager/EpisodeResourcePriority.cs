/*
 * Priorities for loading episode resources, used as a tier.
 */
using Tutor.Foundation.ThreadManager.Interface;
using System.ComponentModel;

namespace Tutor.Foundation.ThreadManager
{
    /// <summary>
    /// Marked descending, unlike Tier. DefaultValue is metadata only, so
    /// default(EpisodeResourcePriority) is still 0.
    /// </summary>
    [TierPriorityDescending(true)]
    [DefaultValue(EpisodeResourcePriority.Keynote)]
    public enum EpisodeResourcePriority
    {
        //NOTE: do not reduce the value, because we had subtracted 20 while assigning task ID
        Keynote = 20,
        AdjacentKeynote = 21,
        CurrentKeynote = 22,
    }
}
