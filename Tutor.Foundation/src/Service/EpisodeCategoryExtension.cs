/*
 * Tells large-class episode categories and Zhong live categories apart, for the episode services.
 */
using Tutor.Foundation.Json;

namespace Tutor.Foundation.Service
{
    /// <summary>
    /// Both methods switch over the enums from Tutor.Foundation.Json. Any value that is not listed,
    /// including an undefined number cast to the enum, reaches the default branch and returns
    /// false.
    /// </summary>
    public static class EpisodeCategoryExtension
    {
        /// <summary>
        /// The categories that open the large-class live and replay pages.
        /// </summary>
        public static bool IsLarge(this EpisodeCategory category)
        {
            // Four categories fall through to one true branch, and adding a category means adding
            // another case label here.
            switch (category)
            {
                case EpisodeCategory.XiaoLarge:
                case EpisodeCategory.TestPreJunior:
                case EpisodeCategory.BridgeCourseUpgrade:
                case EpisodeCategory.Lecture:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns true for the nine listed live categories. It classifies EpisodeLiveCategory, a
        /// different enum from the one IsLarge takes.
        /// </summary>
        public static bool IsZhong(this EpisodeLiveCategory liveCategory)
        {
            switch (liveCategory)
            {
                case EpisodeLiveCategory.ZhongSmall:
                case EpisodeLiveCategory.ZhongLarge:
                case EpisodeLiveCategory.ZhongBase:
                case EpisodeLiveCategory.ZhongSinicize:
                case EpisodeLiveCategory.ZhongOfficial:
                case EpisodeLiveCategory.ZhongOfficialAssessment:
                case EpisodeLiveCategory.ZhongForeign:
                case EpisodeLiveCategory.ZhongBaseHigh:
                case EpisodeLiveCategory.ZhongBaseMiddle:
                    return true;
                default:
                    return false;
            }
        }
    }
}
