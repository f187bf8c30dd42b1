/*
 * An object that returns to its initial state when Reset is called.
 */
namespace Tutor.Foundation.Interface
{
    public interface IResettable
    {
        void Reset();
    }
}
