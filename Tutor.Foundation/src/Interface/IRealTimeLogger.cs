/*
 * The real-time event logger, as handed to Foundation code that reports to it (the logger itself
 * lives in Tutor.Logic).
 */
namespace Tutor.Foundation.Interface
{
    public interface IRealTimeLogger
    {
    }
}
