/*
 * Room state: settable membership, start and end times, stage info and page state, plus read-only
 * full attendance and sign-in states. The mentor, teacher and student entry results and
 * IRoomSnapshotProto all return this.
 */
namespace Tutor.Foundation.Proto.Interface
{
    using Tutor.Foundation.Proto.CommonProto;

    public interface IRoomInfoProto
    {
        IMembershipProto Membership { get; set; }

        long StartTime { get; set; }

        long EndTime { get; set; }

        IStageInfoProto StageInfo { get; set; }

        IPageStateProto PageStateProto { get; set; }

        FullAttendanceStateProto FullAttendanceState { get; }

        SignInStateProto SignInState { get; }
    }
}
