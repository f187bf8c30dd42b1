/*
 * Scrolls a viewer to its top or bottom.
 */
namespace Tutor.Foundation.Service
{
    public interface IScrollViewerService
    {
        void ScrollToBottom();
        void ScrollToTop();
    }
}
