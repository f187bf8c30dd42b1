/*
 * Lets callers check whether all downloads were attempted, or subscribe to be told when they are.
 */
namespace Tutor.Student.MVVM.Interface
{
    public interface IDownloadAttemptCompleteAware
    {
        event AllDownloadAttemptedHandler OnAllDownloadAttempted;
        bool AllDownloadAttempted { get; }
    }
}
