/*
 * A small-class replay page as its view model sees it: it shows loading, toasts and message boxes
 * and hears when the replay player starves.
 */
using Tutor.Foundation.Service;
using Tutor.Student.Replay;

namespace Tutor.Student.MVVM.Interface
{
    public interface ISmallReplayPage : ILoadingService, IMessageBoxService, IToastService, IReplayPlayerStarvingStateChangedAware
    {
    }
}
