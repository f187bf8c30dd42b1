/*
 * Hosts a CefSharp-based WebPageBrowser that shows an answer-analysis page, with quiz navigation
 * state kept in an AnswerAnalysisWebViewModel. The constructor builds that view model from the
 * starting index and go-back options, makes it the DataContext, and creates the browser only if
 * CEF is already loaded. A loading overlay is shown on Loaded and hidden when a frame finishes
 * loading or when the control is dismissed. The Prev and Next buttons ask the browser to slide to
 * a neighbouring index, and the view model then receives the resulting index through the
 * Messenger.
 */
namespace Tutor.Student.MVVM.Control
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    using CefSharp;

    using Tutor.Foundation.Util;
    using Tutor.Student.Web;
    using Tutor.UI.Control;

    public sealed partial class AnswerAnalysisWebViewControl : UserControl, IDisposable
    {
        /// <summary>
        /// Stays null when CEF was not loaded at construction, and Dispose resets it to null, which
        /// is why most uses go through null-conditional access.
        /// </summary>
        private WebPageBrowser _browser;
        private string _url;
        private AnswerAnalysisWebViewModel _context;

        public Action DismissHandler { get; set; }

        public AnswerAnalysisWebViewControl(int currentIndex, string url, bool showGoBack = true , string goBackContent = "返回报告页")
        {
            this.InitializeComponent();
            this._url = url;
            this._context = new AnswerAnalysisWebViewModel() { CurrentQuizIndex = currentIndex, ShowGoBack = showGoBack, GoBackContent = goBackContent };
            this.DataContext = this._context;
            this.InitBrowser();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.ShowTutorLoading();
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            this._browser?.Dispose();
        }

        /// <summary>
        /// Without CEF the method returns early and BrowserContainer stays empty, so no
        /// FrameLoadEnd ever fires and only OnDismiss hides the loading overlay.
        /// </summary>
        private void InitBrowser()
        {
            if (!WebPageBrowserBase.CefLoaded)
            {
                return;
            }
            this._browser = new WebPageBrowser(this._url);
            // FrameLoadEnd is raised for each frame that finishes loading, so HideTutorLoading may
            // run more than once per page.
            this._browser.FrameLoadEnd += this.BrowserFrameLoadEnd;
            this.BrowserContainer.Content = this._browser;
        }

        private void BrowserFrameLoadEnd(object sender, FrameLoadEndEventArgs e)
        {
            this.HideTutorLoading();
        }

        /// <summary>
        /// The target index is derived from CurrentQuizIndex, for example 3 gives 2.
        /// CurrentQuizIndex itself is not changed here; it is updated only when an
        /// UpdateSlideStateParam message reaches the view model.
        /// </summary>
        private void OnPrevQuizClick(object sender, RoutedEventArgs e)
        {
            this._browser?.SlideToFlattenIndex(this._context.CurrentQuizIndex - 1);
        }

        private void OnNextQuizClick(object sender, RoutedEventArgs e)
        {
            this._browser?.SlideToFlattenIndex(this._context.CurrentQuizIndex + 1);
        }

        /// <summary>
        /// Hides the overlay before calling DismissHandler, so it is cleared even if the page never
        /// finished loading.
        /// </summary>
        private void OnDismiss(object sender, RoutedEventArgs e)
        {
            this.HideTutorLoading();
            this.DismissHandler?.Invoke();
        }

        /// <summary>
        /// Dev tools open only when BackDoorConfig.CefDevToolEnable is set.
        /// </summary>
        private void ShowDevTool(object sender, RoutedEventArgs e)
        {
            if (BackDoorConfig.CefDevToolEnable)
            {
                this._browser.ShowDevTools();
            }
        }

        private void HideTutorLoading()
        {
            TutorLoading.Hide(this.FullPageContainer);
        }

        private void ShowTutorLoading()
        {
            TutorLoading.Show(this.FullPageContainer, TutorLoadingStyle.PurpleBlue, "正在加载中...", false);
        }

        /// <summary>
        /// After the field is set to null, a repeated Dispose or a later Prev or Next click does
        /// nothing.
        /// </summary>
        public void Dispose()
        {
            this._browser?.Dispose();
            this._browser = null;
        }
    }
}
