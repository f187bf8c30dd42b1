/*
 * The H5 app box of a room page: the web views laid over the page in its H5 app box area;
 * TryDestroyAppBox closes them (the close button, leaving the room).
 */
using System.Linq;
using Tutor.Logic.Pdf;
using Tutor.Logic.ViewModel;
using Tutor.Student.MVVM.Control;
using Tutor.UI.Control;

namespace Tutor.Student.MVVM.Mixin
{
    public class H5AppBoxMixin
    {
        private readonly WebAppAgent _webAppAgent;

        public H5AppBoxMixin(WebAppAgent webAppAgent)
        {
            _webAppAgent = webAppAgent;
        }

        public H5AppBoxControl AppBoxContainer { get; set; }

        public void TryDestroyAppBox()
        {
            UIHelper.RunInUIThread(() =>
            {
                if (AppBoxContainer == null)
                {
                    return;
                }
                foreach (var webView in AppBoxContainer.Children.OfType<WebViewControl>())
                {
                    webView.Dispose();
                }
                AppBoxContainer.Children.Clear();
            });
        }
    }
}
