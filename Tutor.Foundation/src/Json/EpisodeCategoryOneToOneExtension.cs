/*
 * Tells the one-to-one (tutorial) episode categories apart, for the lesson home page.
 */
namespace Tutor.Foundation.Json
{
    public static class EpisodeCategoryOneToOneExtension
    {
        // The categories that open the one-to-one tutorial pages.
        public static bool Is1V1(this EpisodeCategory category)
        {
            return category == EpisodeCategory.Tutorial || category == EpisodeCategory.TutorialJunior
                   || category == EpisodeCategory.TUTOR_TUTORIAL_ONE_ON_ONE;
        }
    }
}
