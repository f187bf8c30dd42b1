namespace Tutor.Logic.RealTimeLog
{
    public enum RealTimeLogLevel
    {
        Error = 0,
        Warn = 1,
        Info = 2,
    }
}
