/*
 * Unit of work started by a single Run call; IActionableThreadPool queues these.
 */
namespace Tutor.Foundation.ThreadManager.Interface
{
    using System.Runtime.CompilerServices;

    public interface IActionable
    {
        void Run();
    }
}
