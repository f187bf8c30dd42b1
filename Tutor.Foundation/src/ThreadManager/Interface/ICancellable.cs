/*
 * Something that can be stopped through a single Cancel call.
 */
namespace Tutor.Foundation.ThreadManager.Interface
{
    public interface ICancellable
    {
        void Cancel();
    }
}
