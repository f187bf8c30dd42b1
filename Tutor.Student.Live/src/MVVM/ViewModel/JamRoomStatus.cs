/*
 * Jam room lifecycle states with fixed numeric values, where NotSet is the zero default.
 */
namespace Tutor.Student.MVVM.ViewModel
{
    public enum JamRoomStatus
    {
        NotSet = 0,
        UnOpen = 1,
        Opened = 2,
        Start = 3,
        Closed = 4,
        Continue = 5,
        Grading = 6,
        Graded = 7,
    }
}
