/*
 * ShowToast takes the content with autoHide defaulting to true; HideToast is the counterpart.
 */
namespace Tutor.Foundation.Service
{
    public interface IToastService
    {
        void HideToast();
        void ShowToast(string content, bool autoHide = true);
    }
}
