/*
 * Maps an EpisodeLiveCategory to an integer version.
 */
namespace Tutor.Foundation.Service
{
    using Tutor.Foundation.Json;

    public interface ILiveCategoryAware
    {
        int GetLiveCategoryVersion(EpisodeLiveCategory liveCategory);
    }
}
