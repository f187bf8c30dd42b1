/*
 * Severity levels for real-time log events. The upper-case names and Warning are aliases sharing
 * the same values.
 */
namespace Tutor.Logic.RealTimeLog
{
    public enum RealTimeLogLevel
    {
        Error = 0,
        Warn = 1,
        Info = 2,
        Debug = 3,
        Fatal = 4,
        Observable = 5,
        Monitor = 6,
        ERROR = Error,
        WARN = Warn,
        Warning = Warn,
        INFO = Info,
        DEBUG = Debug,
    }
}
