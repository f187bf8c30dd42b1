/*
 * Episode detail plus read-only large-class and replay flags.
 */
namespace Tutor.Foundation.Service
{
    using Tutor.Foundation.Chat;
    using Tutor.Foundation.Json;

    public interface IEpisodeService
    {
        EpisodeDetailVo EpisodeDetail { get; }

        bool IsLarge { get; }

        bool IsReplay { get; }
    }
}
