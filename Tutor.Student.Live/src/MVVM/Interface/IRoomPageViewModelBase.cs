/*
 * Marks the view model of a room page.
 */
namespace Tutor.Student.MVVM.Interface
{
    public interface IRoomPageViewModelBase
    {
    }
}
