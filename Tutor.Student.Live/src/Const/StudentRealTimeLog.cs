/*
 * Real-time log event names of the older lecture room (as "/tutorial/live/enterRoom" names the
 * one-to-one room's events).
 */
namespace Tutor.Student.Const
{
    public static class StudentRealTimeLog
    {
        // The lecture room's event prefix.
        public const string LessonEventPrefix = "/lesson/";
        public const string EnterRoom = "enterRoom";
        public const string ExitRoom = "exitRoom";
    }
}
