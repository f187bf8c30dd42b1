/*
 * A web page shown as a dialog over a page: the page closes it through its script object
 * (CloseWebView), which takes the control out of its panel and disposes the browser.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;
using Tutor.Logic.ViewModel;
using Tutor.Student.Web;

namespace Tutor.Student.MVVM.Control
{
    public class DialogWebViewControl : UserControl
    {
        // The room pages' H5 dialogs (true) draw their own mask; other dialogs get a dimmed background.
        public DialogWebViewControl(string url, bool transparentBackground = false)
        {
            var browser = new WebPageBrowser(url);
            browser.CloseAction = () => UIHelper.RunInUIThread(Close);
            Background = transparentBackground ? Brushes.Transparent : new SolidColorBrush(Color.FromArgb(0x80, 0, 0, 0));
            Content = browser;
        }

        private void Close()
        {
            (Parent as Panel)?.Children.Remove(this);
            (Content as IDisposable)?.Dispose();
            Content = null;
        }
    }
}
