/*
 * Lesson home page service that adds asynchronous entry into an episode's replay room at a given
 * position.
 */
using System.Threading.Tasks;
using Tutor.Foundation.Service;

namespace Tutor.Student.MVVM.View
{
    public interface ILessonHomePageService : ILoadingService, IToastService, INavigationService
    {
        Task EnterReplayRoomAsync(int episodeId, long npt);
    }
}
