/*
 * Code-behind for an exam detail page. It also acts as the message-box and navigation service for
 * its JamDetailPageViewModel, passing itself to the view model twice. On load it listens for HTTP
 * messages, resets the view model, and requests the exam detail. Any HTTP response that is not OK
 * raises a retry box. The enter button checks the class requirement and then requests the detail
 * again with IsCheckJamDetail set. The view model then calls Navigate, which opens either the
 * analysis overlay or the quiz page.
 */
using GalaSoft.MvvmLight.Messaging;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.API;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;
using Tutor.Student.MVVM.Control;
using Tutor.Student.MVVM.Model;
using Tutor.Student.MVVM.ViewModel;
using Tutor.UI.View;
using Tutor.UI.Control;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Tutor.Foundation.Service;
using Tutor.Logic.View;
using System.Windows.Controls.Primitives;
using Tutor.Foundation.Util.Extension;
using Tutor.Foundation.Json;

namespace Tutor.Student.MVVM.View
{
    public partial class JamDetailPage : System.Windows.Controls.Page, IMessageBoxService, INavigationService
    {
        private JamDetailPageViewModel _context;

        /// <summary>
        /// Built from an episode list entry; this overload sets no reward callback.
        /// </summary>
        public JamDetailPage(EpisodeListItem item)
        {
            InitializeComponent();
            this._context = new JamDetailPageViewModel(item, this, this);
            this.DataContext = this._context;
        }

        public JamDetailPage(LessonHomePageAgendaItem item, LessonDetailVo lesson)
        {
            InitializeComponent();
            // Only this overload hooks up reward popups, which appear one at a time for 3 seconds
            // each.
            this._context = new JamDetailPageViewModel(item, lesson, this, this) { ShowRewardDialog = ShowRewardDialog };
            this.DataContext = this._context;
        }

        #region page event

        private void OnPageLoaded(object sender, RoutedEventArgs e)
        {
            // Registered before the request starts, so a failure in the first request is caught.
            Messenger.Default.Register<HttpMessage>(this, this.OnHttpMessage, false);

            this._context.Reinit();
            this._context.StartRequestJamDetail();

            var mainWindowViewModel = MainWindowProvider.ViewModel;
            mainWindowViewModel.SetCanGoback(NavigationService?.CanGoBack ?? true);
            // The title comes from the agenda item's name, which must already be set on ListItem.
            mainWindowViewModel.SetEpisodeTitle(this._context.ListItem.StudentAgendaItem.Name);
        }

        private void OnPageUnloaded(object sender, RoutedEventArgs e)
        {
            // Closes any message box still open on the main window, so it does not stay after the
            // page is gone.
            TutorMessageBox.Hide(Application.Current.MainWindow);
            Messenger.Default.Unregister(this);
            this._context.Cleanup();
        }

        private void ShowRewardDialog(RewardTipVo vo)
        {
            CoinRewardControl.Show(vo, LayoutRoot, 3);
        }

        private void OnHttpMessage(HttpMessage message)
        {
            // Unlike the report pages, this handler reacts to any message whose status is not OK,
            // whatever its message type.
            if (message.StatusCode != System.Net.HttpStatusCode.OK)
            {
                UIHelper.RunInUIThread(() =>
                {
                    // Goes through ShowMessageBox, so the view model's status is refreshed before
                    // the box appears.
                    MessageBoxResult result = this.ShowMessageBox("网络加载失败，请重试", "", "", "", null, null, TutorMessageBoxType.None,TutorMessageBoxPriority.High);
                    if (result == MessageBoxResult.OK)
                    {
                        this._context.StartRequestJamDetail();
                    }
                    else
                    {
                        this.NavigationService?.GoBack();
                    }
                });
            }

            return;
        }

        // 用户点击「进入考场」/「查看成绩」
        private void OnEnterJamButtonClick(object sender, RoutedEventArgs e)
        {
            // 如果是强分班系列课，但是没有分班
            if (this._context.ListItem.Lesson.WithMentor && this._context.ListItem.Lesson.Team == null)
            {
                this.ShowMessageBox("分班后才可参加考试", "", "", "", null, null, TutorMessageBoxType.Ok, TutorMessageBoxPriority.High);
                return;
            }
            // The flag is set before the request, so the view model can treat this response as a
            // request to enter.
            this._context.IsCheckJamDetail = true;
            this._context.StartRequestJamDetail();
        }

        #endregion

        private void JumpToAnalysis(String url)
        {
            CommonLogger.Info(String.Format("Navigate to URL: {0}", url));

            AnswerAnalysisWebViewControl webViewControl = new AnswerAnalysisWebViewControl(0, url, false, "返回报告页");
            webViewControl.DismissHandler = () =>
            {
                this.AnalysisContainer.Children.Clear();
            };

            // Stamps the exam as read on the server. The post starts here and its result is not
            // checked.
            StampEpisodeAndJamApi api = new StampEpisodeAndJamApi(this._context.JamDetail.Id, null, "readJam");
            api.StartPost();

            // Clearing first keeps at most one analysis view, layered above the page at z-index
            // 1000.
            this.AnalysisContainer.Children.Clear();
            Panel.SetZIndex(webViewControl, 1000);
            this.AnalysisContainer.Children.Add(webViewControl);
        }

        #region implement of IMessageBoxService / INavigationService
        /// <summary>
        /// Both steps go through Dispatcher.Invoke, so the view model can call this from a worker
        /// thread and still get the result back. The status refresh finishes before the box is
        /// shown.
        /// </summary>
        public MessageBoxResult ShowMessageBox(string content, string title = "", string leftBtnContent = "", string rightBtnContent = "", Action leftBtnAction = null,
            Action rightBtnAction = null, TutorMessageBoxType type = TutorMessageBoxType.Ok, TutorMessageBoxPriority priority = TutorMessageBoxPriority.High)
        {
            this.Dispatcher.Invoke(() =>
            {
                this._context.RefreshStatus();
            });

            return (MessageBoxResult)this.Dispatcher.Invoke(new Func<MessageBoxResult>(() =>
            {
                return TutorMessageBox.Show(this.GetContainerWindow(), content, title, leftBtnContent, rightBtnContent, leftBtnAction, rightBtnAction, type, priority);
            }));
        }

        /// <summary>
        /// Moves the back navigation onto the UI thread for callers that are on other threads.
        /// </summary>
        public void GoBack()
        {
            UIHelper.RunInUIThread(() =>
            {
                this.NavigationService?.GoBack();
            });
        }

        /// <summary>
        /// The content argument is not used, and only QuizPage requests do anything. A replaying
        /// exam opens its analysis, and an exam not yet submitted is stamped and opened as a quiz.
        /// A submitted exam that is not replaying does nothing.
        /// </summary>
        public void Navigate(object content, Type pageType)
        {
            UIHelper.RunInUIThread(() =>
            {
                if (pageType == typeof(QuizPage))
                {
                    LessonJamDetailVo voJamDetail = this._context.JamDetail;
                    if (voJamDetail == null)
                    {
                        return;
                    }

                    // 分析
                    if (voJamDetail.Status == JamStatus.Replaying)
                    {
                        this.JumpToAnalysis(voJamDetail.AnalysisUrl);
                        return;
                    }

                    // if not submit, then jump to page
                    if (!voJamDetail.Submitted)
                    {
                        StampEpisodeAndJamApi api = new StampEpisodeAndJamApi(this._context.JamDetail.Id, null, "readJam");
                        api.StartPost();

                        // GoBackSteps is 2, so leaving the quiz can step back over this page as
                        // well.
                        this.NavigationService?.Navigate(new QuizPage(QuizType.Exam, voJamDetail.LessonId, voJamDetail.Url, voJamDetail.Name) { GoBackSteps = 2 });
                    }
                }
            });
        }
        #endregion
    }
}
