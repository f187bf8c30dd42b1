/*
 * Two calls, ShowLoading and HideLoading, that show and hide the loading page.
 */
namespace Tutor.Foundation.Service
{
    /// <summary>
    /// 加载页面
    /// </summary>
    public interface ILoadingService
    {
        void ShowLoading();

        void HideLoading();
    }
}
