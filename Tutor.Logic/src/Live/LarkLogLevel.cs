/*
 * Two log levels, default and error, numbered from one.
 */
namespace Tutor.Logic.Live
{
    public enum LarkLogLevel
    {
        Default = 1,
        Error = 2,
    }
}
