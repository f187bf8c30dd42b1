/*
 * The view model of a replay room: it enters the replay when asked and holds the replay progress
 * and marks.
 */
using Tutor.Student.MVVM.SubViewModel;

namespace Tutor.Student.MVVM.Interface
{
    public interface IReplayPageViewModel
    {
        ReplayProgressSubViewModel ReplayProgress { get; }

        ReplayMarkSubViewModel ReplayMark { get; }

        void StartReplay();
    }
}
