/*
 * Marks a replay page.
 */
namespace Tutor.Student.MVVM.Interface
{
    public interface IReplayPage
    {
    }
}
