/*
 * A unit of work with a single Run method.
 */
namespace Tutor.Foundation.ThreadManager.Interface
{
    public interface IActionable
    {
        void Run();
    }
}
