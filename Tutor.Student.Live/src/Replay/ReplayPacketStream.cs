/*
 * Abstract time-ordered packet stream that ReplayPacketPlayer drives: Reset to an npt, then Start,
 * Peek and Read packets, report availability, buffering and network errors, and Close.
 */
namespace Tutor.Student.Replay
{
    public abstract class ReplayPacketStream
    {
        public abstract bool Available();
        public abstract bool FullBuffered();
        public abstract void Reset(long npt);
        public abstract void Start();
        public abstract ReplayPacket Peek();
        public abstract ReplayPacket Read();

        public abstract bool IsNetworkError();
        public abstract void UpdateCurrentNpt(long npt);
        public abstract void Close();

    }
}
