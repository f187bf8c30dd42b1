/*
 * An object that releases what it holds when Cleanup is called.
 */
namespace Tutor.Foundation.Interface
{
    public interface ICleanupable
    {
        void Cleanup();
    }
}
