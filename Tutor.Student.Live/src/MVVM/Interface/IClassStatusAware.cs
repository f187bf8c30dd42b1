/*
 * Read-only flag that tells whether the class has started.
 */
namespace Tutor.Student.MVVM.Interface
{
    public interface IClassStatusAware
    {
        bool ClassStarted { get; }
    }
}
