/*
 * Exposes the replay's elapsed time as a long.
 */
namespace Tutor.Student.MVVM.Interface
{
    public interface IReplayProgressAware
    {
        long ElapsedTime { get; }
    }
}
