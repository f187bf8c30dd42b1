/*
 * Lesson home page service that adds entry into an episode's replay room at a given
 * position.
 */
using Tutor.Foundation.Service;

namespace Tutor.Student.MVVM.View
{
    public interface ILessonHomePageService : ILoadingService, IToastService, INavigationService
    {
        void EnterReplayRoom(int episodeId, long npt);
    }
}
