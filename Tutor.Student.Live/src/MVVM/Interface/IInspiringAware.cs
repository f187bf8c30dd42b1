/*
 * Read-only flag that tells whether inspiring is on.
 */
namespace Tutor.Student.MVVM.Interface
{
    public interface IInspiringAware
    {
        bool InspiringOn { get; }
    }
}
