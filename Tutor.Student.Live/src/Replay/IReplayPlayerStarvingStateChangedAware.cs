/*
 * Callbacks for changes in replay player starvation and for failures to fetch replay data.
 */
namespace Tutor.Student.Replay
{
    public interface IReplayPlayerStarvingStateChangedAware
    {
        void OnStarvingStateChanged(bool starving);
        void OnFetchReplayDataError();
    }
}
