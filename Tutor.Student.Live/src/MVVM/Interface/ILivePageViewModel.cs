/*
 * The view model of a live room: it enters the room when asked.
 */
namespace Tutor.Student.MVVM.Interface
{
    public interface ILivePageViewModel
    {
        void StartRequestServerContent();
    }
}
