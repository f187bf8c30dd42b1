/*
 * Read-only access to the question a quiz is showing, covariant in T.
 */
namespace Tutor.Student.MVVM.Control
{
    public interface IQuizInterface<out T>
    {
        T CurrentQuestion { get; }
    }
}
