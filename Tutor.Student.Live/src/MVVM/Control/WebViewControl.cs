/*
 * A web page inside a control: Load shows the address in the browser the control holds. The lesson
 * pages load it with their services: the page's script reaches them through WebPageBrowser, and
 * the loading service is shown until the page has loaded; WebViewViewModel holds the alignments
 * and whether the network is down.
 */
using System;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using Tutor.Foundation.Service;
using Tutor.Student.Web;
using Tutor.UI.Control;

namespace Tutor.Student.MVVM.Control
{
    public class WebViewControl : UserControl
    {
        public void Load(string url)
        {
            if (Content is WebPageBrowserBase browser)
            {
                browser.Load(url);
            }
            else
            {
                Content = new WebPageBrowserBase(url);
            }
        }

        private readonly WebViewViewModel _context = new WebViewViewModel { BrowserVerticalAlignment = VerticalAlignment.Top };

        public WebViewControl()
        {
            DataContext = _context;
        }

        public void Load(string url, VerticalAlignment loadingAlignment, VerticalAlignment networkAlignment, int height = 0,
            Action<bool> setScrollEnable = null, Action<string> navigateHandle = null, Action scrollTopAction = null,
            IToastService toast = null, INavigationService navigator = null, ILoadingService loadingService = null)
        {
            Dispose();
            _context.LoadingVerticalAlignment = loadingAlignment;
            _context.NetworkVerticalAlignment = networkAlignment;
            var browser = new WebPageBrowser(url, toast, navigator)
            {
                VerticalAlignment = _context.BrowserVerticalAlignment,
                SetScrollEnable = setScrollEnable,
                OpenWebView = navigateHandle,
                ScrollToTop = scrollTopAction
            };
            if (height > 0)
            {
                browser.Height = height;
            }
            loadingService?.ShowLoading();
            browser.FrameLoadEnd += (sender, e) => loadingService?.HideLoading();
            Content = browser;
            CheckInternetConnected();
        }

        public void SetBrowserVerticalAlignment(VerticalAlignment alignment)
        {
            _context.BrowserVerticalAlignment = alignment;
            if (Content is FrameworkElement browser)
            {
                browser.VerticalAlignment = alignment;
            }
        }

        public void CheckInternetConnected()
        {
            _context.IsNetworkError = !NetworkInterface.GetIsNetworkAvailable();
        }

        public void Dispose()
        {
            (Content as IDisposable)?.Dispose();
            Content = null;
        }
    }
}
