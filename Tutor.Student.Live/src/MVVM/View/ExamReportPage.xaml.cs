/*
 * Code-behind for the exam report page. It builds an ExamReportPageViewModel with the exam and
 * lesson ids and gives it a callback that shows reward popups. On load it sets the main window's
 * back button and title, listens for API error messages, and asks the view model for the report.
 * On unload it removes those listeners. A failed load shows a retry box: confirming requests the
 * report again, and any other answer goes back. Answer buttons and the analysis button open a
 * web-based analysis overlay, and the honor list opens in its own container.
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
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Tutor.Logic.ViewModel;
using Tutor.Foundation.Util.Extension;

namespace Tutor.Student.MVVM.View
{
    public partial class ExamReportPage : System.Windows.Controls.Page
    {
        /// <summary>
        /// Title supplied by the caller and shown in the main window once the page loads.
        /// </summary>
        private String _title;
        private ExamReportPageViewModel Context { get; set; }

        public ExamReportPage(int jamId, int lessonId, String title)
        {
            InitializeComponent();

            // The view model calls ShowRewardDialog when the report includes reward tips.
            Context = new ExamReportPageViewModel(jamId, lessonId) { ShowRewardDialog = ShowRewardDialog };
            this.DataContext = Context;
            _title = title;
        }

        #region event
        private void OnPageLoaded(object sender, RoutedEventArgs e)
        {
            var mainWindowViewModel = MainWindowProvider.ViewModel;
            // When the page is not hosted in a navigation service, back is allowed by default.
            mainWindowViewModel.SetCanGoback(NavigationService?.CanGoBack ?? true);
            mainWindowViewModel.SetEpisodeTitle(this._title);

            // The handler is registered before the first request, so a failure in that request
            // still reaches the retry prompt.
            Messenger.Default.Register<HttpMessage>(this, (HttpMessage msg) =>
            {
                // Only the view model's API failures are meant; other senders broadcast successes too.
                if (!(msg is ApiErrorMessage))
                    return;
                UIHelper.RunInUIThread(() =>
                {
                    // Only an OK result retries; every other result, such as closing the box,
                    // navigates back.
                    MessageBoxResult result = TutorMessageBox.Show(Application.Current.MainWindow, "网络加载失败，请重试", "", "", "",null,null,
                        TutorMessageBoxType.None);
                    if (result == MessageBoxResult.OK)
                    {
                        Context.RequestJamReport();
                    }
                    else
                    {
                        this.NavigationService?.GoBack();
                    }
                });
            }, false);

            Context.RequestJamReport();
        }

        /// <summary>
        /// Unregistering here stops a page that has left the view from still reacting to error
        /// messages.
        /// </summary>
        private void OnPageUnLoaded(object sender, RoutedEventArgs e)
        {
            Messenger.Default.Unregister(this);
            Context.Cleanup();
        }

        /// <summary>
        /// Shows unread reward tips one at a time, each for 3 seconds. Start delays grow by 3
        /// seconds only for unread tips, so for the tips read, unread, unread, popups appear at 0s
        /// and 3s.
        /// </summary>
        private void ShowRewardDialog(RewardTipsVo vo)
        {
            var rewards = vo.RewardTips.GetEnumerator();
            int interval = 0;
            int showDuration = 3;

            rewards.MoveNext();
            // The loop ends at the first null Current.
            while (rewards.Current != null)
            {
                RewardTipVo item = rewards.Current;
                if (!item.Read)
                {
                    UIHelper.RunInUIThreadDelay(TimeSpan.FromSeconds(interval), () =>
                    {
                        CoinRewardControl.Show(item, LayoutRoot, showDuration);
                    });
                    interval += showDuration;
                }
                rewards.MoveNext();
            }
        }

        private void OnAnswerButtonClick(object sender, RoutedEventArgs e)
        {
            // NumberText is 1-based, so the button labeled "3" opens question index 2.
            int idx = int.Parse((sender as ButtonWithScore).NumberText) - 1;
            this.JumpToAnalysis(idx);
        }

        private void OnShowHonorListButtonClick(object sender, RoutedEventArgs e)
        {
            this.ShowHonorList();
        }
        #endregion

        private void OnJumpToAnalysisClick(object sender, RoutedEventArgs e)
        {
            ImageButtonWithText btn = sender as ImageButtonWithText;
            // A button that is already marked Clicked is ignored.
            if (btn != null && btn.Clicked)
            {
                return;
            }
            this.JumpToAnalysis();
        }
        
        private void JumpToAnalysis(int questionIndex = 0)
        {       
            // The index is appended to the prefix, so question 2 uses the prefix followed by "2".
            String url = String.Format("{0}{1}", Context.SingleQuestionUrlPrefix, questionIndex);
            CommonLogger.Info(String.Format("Navigate to URL: {0}", url));

            AnswerAnalysisWebViewControl webViewControl = new AnswerAnalysisWebViewControl(questionIndex, url, true, "返回报告页");
            webViewControl.DismissHandler = () => {
                AnalysisContainer.Children.Clear();
            };

            // Clearing first keeps at most one analysis view in the container, and z-index 1000
            // places it above the report.
            this.AnalysisContainer.Children.Clear();
            Panel.SetZIndex(webViewControl, 1000);
            this.AnalysisContainer.Children.Add(webViewControl);
        }

        private void ShowHonorList()
        {
            ExamHonorListControl honorList = new ExamHonorListControl(this.Context.JamId, this.Context.LessonId);
            // Removes only this instance, so other children of the container stay.
            honorList.DismissHandler = () => {
                this.HonorListContainer.Children.Remove(honorList);
            };

            this.HonorListContainer.Children.Add(honorList);
        }
    }
}
