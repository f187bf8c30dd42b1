/*
 * Anything that can be told to cancel through one method.
 */
namespace Tutor.Foundation.ThreadManager.Interface
{
    public interface ICancellable
    {
        void Cancel();
    }
}
