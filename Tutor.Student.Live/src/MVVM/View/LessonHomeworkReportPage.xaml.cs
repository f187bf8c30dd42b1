/*
 * Code-behind for the homework report page. It builds a LessonHomeworkReportPageViewModel from the
 * homework, episode, and lesson ids and gives it a reward popup callback. On load it sets the main
 * window's back button and title, listens for API error messages, and requests the report. On
 * unload it removes the listener. A failure offers a retry or goes back. Answer buttons and the
 * analysis button open the web-based analysis overlay for a question.
 */
using GalaSoft.MvvmLight.Messaging;
using Tutor.Foundation.Json;
using Tutor.Foundation.Service;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.Message;
using Tutor.Student.MVVM.Control;
using Tutor.Student.MVVM.Model;
using Tutor.Student.MVVM.ViewModel;
using Tutor.UI.Control;
using Tutor.UI.View;
using Tutor.Logic.API;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using GalaSoft.MvvmLight;
using Tutor.Foundation.Util.Extension;
using Tutor.Logic.View;
using Tutor.Logic.ViewModel;

namespace Tutor.Student.MVVM.View
{
    public partial class LessonHomeworkReportPage : System.Windows.Controls.Page,INavigation
    {
        private LessonHomeworkReportPageViewModel Context { get; set; }

        /// <summary>
        /// Part of INavigation and meant to be set by the code that creates the page.
        /// </summary>
        public int GoBackSteps { get; set; }

        public LessonHomeworkReportPage(int homeworkId,int episodeId,int lessonId)
        {
            InitializeComponent();

            // The view model calls ShowRewardDialog when the report includes reward tips.
            Context = new LessonHomeworkReportPageViewModel(homeworkId, episodeId, lessonId) { ShowRewardDialog = ShowRewardDialog };
            this.DataContext = Context;

        }

        #region event

        private void OnPageLoaded(object sender, RoutedEventArgs e)
        {
            var mainWindowViewModel = MainWindowProvider.ViewModel;
            mainWindowViewModel.SetCanGoback(NavigationService?.CanGoBack ?? true);
            mainWindowViewModel.SetEpisodeTitle("作业报告");

            // Registered before the first request, so a failure in that request reaches the retry
            // prompt.
            Messenger.Default.Register<HttpMessage>(this, (HttpMessage msg) =>
            {
                // Only the view model's API failures are meant; other senders broadcast successes too.
                if (!(msg is ApiErrorMessage))
                    return;
                UIHelper.RunInUIThread(() =>
                {
                    MessageBoxResult result = TutorMessageBox.Show(Application.Current.MainWindow, "网络加载失败，请重试", "", "", "",null,null,
                        TutorMessageBoxType.None);
                    if (result == MessageBoxResult.OK)//重试
                    {
                        Context.RequestHomeworkReport();
                    }
                    else
                    {
                        // Any result other than OK leaves the page.
                        this.NavigationService?.GoBack();
                    }
                });
            }, false);

            Context.RequestHomeworkReport();
        }

        /// <summary>
        /// Removes the listener and cleans up the view model when the page leaves the view.
        /// </summary>
        private void OnPageUnLoaded(object sender, RoutedEventArgs e)
        {
            Messenger.Default.Unregister(this);
            Context.Cleanup();
        }
        #endregion

        private void OnAnswerButtonClick(object sender, RoutedEventArgs e)
        {
            // The number on the button is 1-based, so the label "1" opens question index 0.
            int idx = int.Parse((sender as ButtonWithScore).NumberText);
            this.JumpToAnalysis(idx-1);
        }


        private void OnJumpToAnalysisClick(object sender, RoutedEventArgs e)
        {
            ImageButtonWithText btn = sender as ImageButtonWithText;
            // A button already marked Clicked does nothing.
            if (btn != null && btn.Clicked)
            {
                return;
            }

            this.JumpToAnalysis();
        }
        
        private void JumpToAnalysis(int questionIndex = 0)
        {       
            // The index is appended to the view model's prefix, so question 0 ends with "0".
            String url = String.Format("{0}{1}", Context.AnalysisUrlPrefix, questionIndex);
            CommonLogger.Info(String.Format("Navigate to URL: {0}", url));

            AnswerAnalysisWebViewControl webViewControl = new AnswerAnalysisWebViewControl(questionIndex,url,true,"返回报告页");
            webViewControl.DismissHandler = () => {
                this.AnalysisContainer.Children.Clear();
            };
           
            // Clearing first keeps at most one overlay in place, and z-index 1000 places it above
            // the report.
            this.AnalysisContainer.Children.Clear();
            Panel.SetZIndex(webViewControl, 1000);
            this.AnalysisContainer.Children.Add(webViewControl);
        }

        /// <summary>
        /// Each unread tip appears 3 seconds after the previous one and stays for 3 seconds. Read
        /// tips are skipped and add no delay, so three unread tips start at 0s, 3s and 6s.
        /// </summary>
        private void ShowRewardDialog(RewardTipsVo vo)
        {
            int interval = 0;
            int showDuration = 3;
            foreach(RewardTipVo voRewardTip in vo.RewardTips)
            {
                if (voRewardTip.Read) continue;

                UIHelper.RunInUIThreadDelay(TimeSpan.FromSeconds(interval), () =>
                {
                    CoinRewardControl.Show(voRewardTip, LayoutRoot, showDuration);
                });
                interval += showDuration;
            }
        }
    }

}
