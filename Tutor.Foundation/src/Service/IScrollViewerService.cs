/*
 * Two commands that scroll a view to its top or bottom.
 */
namespace Tutor.Foundation.Service
{
    /// <summary>
    /// 滑动页面滑到最顶端或者滑到最底部
    /// </summary>
    public interface IScrollViewerService
    {
        void ScrollToTop();

        void ScrollToBottom();
    }
}
