/*
 * Outcome of one FileDownloader run.
 */
namespace Tutor.Foundation.HTTP
{
    public enum DownloadResult
    {
        Success = 0,
        Failed = 1,
        InvalidContent = 2,
        TimedOut = 3,
        Canceled = 4,
    }
}
