/*
 * A large-class replay page as its view model sees it: it shows loading, toasts and message boxes
 * and hears when the replay player starves.
 */
using Tutor.Foundation.Service;
using Tutor.Student.Replay;

namespace Tutor.Student.MVVM.Interface
{
    public interface ILessonReplayPage : ILoadingService, IMessageBoxService, IToastService, IReplayPlayerStarvingStateChangedAware
    {
    }
}
