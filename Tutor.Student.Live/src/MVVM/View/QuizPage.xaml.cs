/*
 * Hosts a web-based quiz in a WPF page. The constructor stores the quiz type, lesson id and URL,
 * and takes the title from the URL's episodeName query parameter when none is passed. On load it
 * shows a loading overlay, creates the embedded browser only if CEF is loaded, creates the view
 * model once, and registers a return-button handler on the main window's view model; the overlay
 * hides when a frame finishes loading. The page goes into the browser's constructor and supplies
 * toast and navigation members; GoBack and Navigate show a "提交成功" toast and act two seconds later.
 * Unload undoes what load set up.
 */
using System.Windows;
using System;
using System.Windows.Controls;
using CefSharp;
using CefSharp.Wpf;
using GalaSoft.MvvmLight.Messaging;
using Tutor.Foundation;
using Tutor.Foundation.Service;
using Tutor.Foundation.Util;
using Tutor.Logic.View;
using Tutor.Logic.ViewModel;
using Tutor.Student.MVVM;
using Tutor.Student.MVVM.ViewModel;
using Tutor.Student.Web;
using Tutor.UI.Control;
using Tutor.UI.View;
using HttpUtility = Tutor.Foundation.HTTP.HttpUtility;

namespace Tutor.Student.MVVM.View
{
    /// <summary>
    /// QuizPage.xaml 的交互逻辑
    /// </summary>
    public sealed partial class QuizPage : Page, INavigation, IDisposable, IToastService, INavigationService
    {
        public int GoBackSteps { get; set; } = 1;
        private QuizPageViewModel Context { get; set; }
        private WebPageBrowser _browser;
        private string _title;
        private QuizType _type;
        private int _lessonId;

        private string _url;

        /// <summary>
        /// When title is blank the URL must be absolute, because the title is read from new
        /// Uri(url).Query; for example, "...?episodeName=Unit1" gives the title "Unit1".
        /// </summary>
        public QuizPage(QuizType type, int lessonId, string url, string title = null)
        {
            InitializeComponent();
            _type = type;
            _lessonId = lessonId;
            _url = url;

            if (string.IsNullOrWhiteSpace(title))
            {
                var queryCollect = HttpUtility.ParseQueryString(new Uri(url).Query);
                _title = queryCollect["episodeName"];
            }
            else
            {
                _title = title;
            }
        }

        private void OnPageLoaded(object sender, RoutedEventArgs e)
        {
            ShowTutorLoading();

            // If CEF is not loaded, InitBrowser hides the overlay and leaves _browser null, so the
            // quiz buttons below do nothing.
            InitBrowser();
            // Unload sets Context to null, so loading the page again builds a fresh view model.
            if (Context == null)
            {
                Context = new QuizPageViewModel();
                DataContext = Context;
            }

            var mainContext = MainWindowProvider.ViewModel;
            mainContext.SetCanGoback(true);
            mainContext.SetEpisodeTitle(_title);
            // Only QuizType.LevelTest asks for confirmation, and it returns true only when the
            // user answers OK. Every other type returns true at once.
            mainContext.SetReturnButtonClickAction((s, args) =>
            {
                switch (_type)
                {
                    case QuizType.LevelTest:
                        {
                            if (TutorMessageBox.Show(Application.Current.MainWindow, "确认退出考试？") == MessageBoxResult.OK)
                            {
                                return true;
                            }

                            return false;
                        }
                }

                return true;
            });
        }

        private void OnPageUnload(object sender, RoutedEventArgs e)
        {
            Messenger.Default.Unregister(this);
            TutorMessageBox.Hide(Application.Current.MainWindow);
            // Swaps in a handler that always returns true, so the next page does not inherit this
            // quiz's exit confirmation.
            MainWindowProvider.ViewModel.SetReturnButtonClickAction((s, args) => true);
            Context.Cleanup();
            Context = null;
            HideTutorLoading();
            _browser?.Dispose();
        }

        private void InitBrowser()
        {
            if (!WebPageBrowserBase.CefLoaded)
            {
                HideTutorLoading();
                return;
            }

            _browser = new WebPageBrowser(_url, this, this);
            // The handler runs on every frame load, so the overlay is hidden again each time a
            // frame finishes.
            _browser.FrameLoadEnd += BrowserFrameLoadEnd;
            BrowserContainer.Content = _browser;
        }

        private void BrowserFrameLoadEnd(object sender, CefSharp.FrameLoadEndEventArgs e)
        {
            HideTutorLoading();
        }

        private void OnPrevQuizClick(object sender, RoutedEventArgs e)
        {
            // From CurrentQuizIndex 3 this asks the browser for slide 2, and OnNextQuizClick asks
            // for 4.
            _browser?.SlideToFlattenIndex(Context.CurrentQuizIndex - 1);
        }

        private void OnNextQuizClick(object sender, RoutedEventArgs e)
        {
            _browser?.SlideToFlattenIndex(Context.CurrentQuizIndex + 1);
        }

        private void OnCheckAnswerSheetClick(object sender, RoutedEventArgs e)
        {
            _browser?.CheckAnswerSheet();
        }

        private void ShowDevTool(object sender, RoutedEventArgs e)
        {
            // Developer tools open only when BackDoorConfig.CefDevToolEnable is set.
            if (BackDoorConfig.CefDevToolEnable)
            {
                _browser?.ShowDevTools();
            }
        }

        #region TutorLoading

        /// <summary>
        /// CefSharp raises FrameLoadEnd off the UI thread, so the overlay calls are marshalled to
        /// the UI thread.
        /// </summary>
        private void HideTutorLoading()
        {
            UIHelper.RunInUIThread(() => { TutorLoading.Hide(FullPageContainer); });
        }

        private void ShowTutorLoading()
        {
            UIHelper.RunInUIThread(() => { TutorLoading.Show(FullPageContainer, TutorLoadingStyle.Desc, "正在加载中..."); });
        }
#endregion

        #region toast service

        public void ShowToast(string message, bool autoHide = true)
        {
            // The current toast is hidden first, so a new message replaces it instead of stacking.
            UIHelper.RunInUIThread(() =>
            {
                TutorToastMessage.Hide(ToastContainer);
                TutorToastMessage.Show(
                    ToastContainer,
                    message,
                    autoHide,
                    0.85);
            });
        }

        public void HideToast()
        {
            UIHelper.RunInUIThread(() =>
            {
                TutorToastMessage.Hide(ToastContainer);
            });
        }

        #endregion

        #region INavigation method
        public void GoBack()
        {
            ShowToast("提交成功");
            // The two-second delay lets the toast be read before leaving. If the page is not
            // hosted in a navigation container, NavigationService is null and nothing happens.
            UIHelper.RunInUIThreadDelay(new TimeSpan(0, 0, 0, 2), () =>
            {
                this.NavigationService?.GoBack();
            });
        }

        /// <summary>
        /// Only requests for LessonHomeworkReportPage are handled, and content must be an absolute
        /// URL string. A non-empty reportUrl wins and opens the web report. Otherwise, with
        /// "?homeworkId=12&amp;episodeId=34", the native report opens with 12, 34 and _lessonId. A
        /// missing or unparsable id stays 0, and then nothing opens.
        /// </summary>
        public void Navigate(object content, Type pageType)
        {
            const string SUBMIT_SUCCESS = "提交成功";
            if (pageType == typeof(LessonHomeworkReportPage))
            {
                var queryCollect = HttpUtility.ParseQueryString(new Uri(content as string).Query);
                var reportUrl = queryCollect["reportUrl"];
                int.TryParse(queryCollect["homeworkId"], out int homeworkId);
                int.TryParse(queryCollect["episodeId"], out int episodeId);

                if (!string.IsNullOrEmpty(reportUrl))
                {
                    ShowToast(SUBMIT_SUCCESS);
                    UIHelper.RunInUIThreadDelay(TimeSpan.FromSeconds(2), () =>
                    {
                        this.NavigationService?.Navigate(new LessonHomeworkReportWebPage(reportUrl) { GoBackSteps = 2 });
                    });

                    return;
                }

                if (homeworkId != 0 && episodeId != 0)
                {
                    ShowToast(SUBMIT_SUCCESS);
                    UIHelper.RunInUIThreadDelay(TimeSpan.FromSeconds(2), () =>
                    {
                        this.NavigationService?.Navigate(new LessonHomeworkReportPage(homeworkId, episodeId, _lessonId) { GoBackSteps = 2 });
                    });
                }
            }
        }
        #endregion

        #region  dispose
        public void Dispose()
        {
            // Nulling the field makes a second Dispose call a no-op.
            _browser?.Dispose();
            _browser = null;
        }
        #endregion        
    }
}
