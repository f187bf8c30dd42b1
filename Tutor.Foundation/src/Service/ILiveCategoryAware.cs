/*
 * Maps an EpisodeLiveCategory to an int version number.
 */
using Tutor.Foundation.Json;

namespace Tutor.Foundation.Service
{
    public interface ILiveCategoryAware
    {
        int GetLiveCategoryVersion(EpisodeLiveCategory liveCategory);
    }
}
