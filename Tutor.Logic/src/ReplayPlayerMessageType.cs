/*
 * Names the replay player state events: initialisation finished, seek started and finished, paused
 * and started.
 */
namespace Tutor.Logic
{
    namespace Message
    {
        public enum ReplayPlayerMessageType
        {
            InitializeFinished,
            SeekStarted,
            SeekFinished,
            Paused,
            Started,
        }
    }
}
