/*
 * Shows or hides a toast. autoHide defaults to true, so one-argument calls pass true.
 */
namespace Tutor.Foundation.Service
{
    public interface IToastService
    {
        void ShowToast(string content, bool autoHide = true);

        void HideToast();
    }
}
