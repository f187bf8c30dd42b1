/*
 * Stage of a request that an HttpProgress reports.
 */
namespace Tutor.Foundation.HTTP
{
    public enum HttpProgressStage
    {
        None = 0
    }
}
