/*
 * Update steps in order; None is -1, so Start is 0 and End is 7.
 */
namespace Tutor.Foundation.Update
{
    public enum UpdateStep
    {
        None = -1,
        Start,
        BeginCheckType,
        EndCheckType,
        BeginDownload,
        Downloading,
        EndDownload,
        ReplaceFile,
        End
    }
}
