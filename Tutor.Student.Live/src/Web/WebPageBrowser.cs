/*
 * The browser of the quiz, exam and answer-analysis pages: a WebPageBrowserBase whose page can be
 * moved to a question and asked to show its answer sheet, and whose script object reports the
 * slide position (sent on the messenger), toasts, going back, the page to open (PageOf) and,
 * for the lesson home page's web tabs, scrolling and web views to open; a prompt asks for a text
 * in WebViewPromptWindow and hands the answer to the page's callback.
 */
using System;
using System.Collections.Specialized;
using GalaSoft.MvvmLight.Messaging;
using System.Windows;
using Tutor.Foundation.HTTP;
using Tutor.Foundation.Service;
using Tutor.Logic.ViewModel;
using Tutor.Student.MVVM.Control;
using Tutor.Student.MVVM.View;
using Tutor.Student.QuizInteractive.Parameters;
using Tutor.UI.Control;

namespace Tutor.Student.Web
{
    public class WebPageBrowser : WebPageBrowserBase
    {
        public WebPageBrowser(string url, IToastService toast = null, INavigationService navigator = null) : base(url)
        {
            Toast = toast;
            Navigator = navigator;
        }

        public IToastService Toast { get; }

        public INavigationService Navigator { get; }

        public Action<bool> SetScrollEnable { get; set; }

        public Action<string> OpenWebView { get; set; }

        public Action ScrollToTop { get; set; }

        protected override WebViewJsObjectBase WebViewJsObject()
        {
            return new WebViewJsObject(this);
        }

        // The page's script functions are named after the actions.
        public void SlideToFlattenIndex(int index)
        {
            ExecuteJsAsync($"window.slideToFlattenIndex({index})");
        }

        public void CheckAnswerSheet()
        {
            ExecuteJsAsync("window.checkAnswerSheet()");
        }
    }

    public class WebViewJsObject : WebViewJsObjectBase
    {
        public WebViewJsObject(WebPageBrowser webPage) : base(webPage)
        {
        }

        private WebPageBrowser Browser => (WebPageBrowser)WebPage;

        public string PromptText { get; set; }

        public bool PromptCancelled { get; set; }

        public void Prompt(string base64String)
        {
            var param = ParseJsCallBackArgument<PromptParam>(base64String);
            PromptText = param.InputText;
            PromptCancelled = false;
            UIHelper.RunInUIThread(() =>
            {
                new WebViewPromptWindow { DataContext = this, Owner = Application.Current.MainWindow }.ShowDialog();
                InvokeCallbackWithParamsAsync(param.Trigger, new PromptCallbackParam { IsCancelled = PromptCancelled, NewInputText = PromptText });
            });
        }

        public void UpdateSlideState(string base64String)
        {
            Messenger.Default.Send(ParseJsCallBackArgument<UpdateSlideStateParam>(base64String));
        }

        public void Toast(string base64String)
        {
            Browser.Toast?.ShowToast(ParseJsCallBackArgument<ToastParam>(base64String).Message);
        }

        public void GoBack(string base64String)
        {
            Browser.Navigator?.GoBack();
        }

        public void SetExternalScrollEnable(string base64String)
        {
            Browser.SetScrollEnable?.Invoke(ParseJsCallBackArgument<SetExternalScrollEnalbeParam>(base64String).Enable);
        }

        public void OpenWebView(string base64String)
        {
            Browser.OpenWebView?.Invoke(ParseJsCallBackArgument<OpenWebViewParam>(base64String).Url);
        }

        public void ScrollToTop(string base64String)
        {
            Browser.ScrollToTop?.Invoke();
        }

        public void Navigate(string base64String)
        {
            var url = ParseJsCallBackArgument<NavigateParam>(base64String).Url;
            Browser.Navigator?.Navigate(url, PageOf(url));
        }

        /// <summary>
        /// The page a script's navigation names by what its address carries: an exercise to do
        /// (exerciseUrl), an answer analysis (analysisUrl) or a homework report (reportUrl, or
        /// homeworkId and episodeId); null when it names none of them.
        /// </summary>
        public static Type PageOf(string url)
        {
            Uri uri;
            var query = Uri.TryCreate(url, UriKind.Absolute, out uri) ? HttpUtility.ParseQueryString(uri.Query) : new NameValueCollection();
            if (!string.IsNullOrEmpty(query["exerciseUrl"])) return typeof(QuizPage);
            if (!string.IsNullOrEmpty(query["analysisUrl"])) return typeof(AnswerAnalysisPage);
            if (!string.IsNullOrEmpty(query["reportUrl"]) || !string.IsNullOrEmpty(query["homeworkId"])) return typeof(LessonHomeworkReportPage);
            return null;
        }
    }
}
