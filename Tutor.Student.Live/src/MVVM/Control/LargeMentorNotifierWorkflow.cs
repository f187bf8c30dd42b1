/*
 * When the mentor is told about one student: once after the student has been out of the room
 * (background or offline) long enough, and once more when the student is back. Triggers that do
 * not fit the current state are ignored.
 */
namespace Tutor.Student.MVVM.Control
{
    public class LargeMentorNotifierWorkflow
    {
        public enum State
        {
            InRoom,
            ReadyToNotifyOnBackgroundOrOffline,
            NotifiedNotInRoom,
            InRoomNeedToNotify,
        }

        public enum Trigger
        {
            ExitRoom,
            EnterRoom,
            NotifyNotInRoom,
            NotifyInRoom,
        }

        public State CurrentState { get; private set; } = State.InRoom;

        public bool TryFire(Trigger trigger)
        {
            var next = Next(CurrentState, trigger);
            if (next == null)
            {
                return false;
            }
            CurrentState = next.Value;
            return true;
        }

        private static State? Next(State state, Trigger trigger)
        {
            switch (state)
            {
                case State.InRoom when trigger == Trigger.ExitRoom:
                    return State.ReadyToNotifyOnBackgroundOrOffline;
                // back before the mentor was told: nothing to tell
                case State.ReadyToNotifyOnBackgroundOrOffline when trigger == Trigger.EnterRoom:
                    return State.InRoom;
                case State.ReadyToNotifyOnBackgroundOrOffline when trigger == Trigger.NotifyNotInRoom:
                    return State.NotifiedNotInRoom;
                case State.NotifiedNotInRoom when trigger == Trigger.EnterRoom:
                    return State.InRoomNeedToNotify;
                case State.InRoomNeedToNotify when trigger == Trigger.NotifyInRoom:
                    return State.InRoom;
                default:
                    return null;
            }
        }
    }
}
