/*
 * Contract for showing and hiding the loading indicator for video.
 */
namespace Tutor.Student.MVVM.Interface
{
    public interface IVideoLoadingService
    {
        void ShowVideoLoading();

        void HideVideoLoading();
    }
}
