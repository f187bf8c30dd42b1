/*
 * Show and hide calls for a loading indicator.
 */
namespace Tutor.Foundation.Service
{
    using System.Windows;

    public interface ILoadingService
    {
        void HideLoading();
        void ShowLoading();
    }
}
