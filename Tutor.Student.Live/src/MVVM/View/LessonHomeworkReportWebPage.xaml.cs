/*
 * Hosts a homework report in a web view page. When the page loads, it turns on the back button and
 * sets the title through the main view model, then loads the report URL on the UI thread. The page
 * passes itself as both the toast service and the navigator, so the web content can show toasts,
 * go back, or open an answer-analysis page. Unloading the page, or calling Dispose, disposes the
 * web view.
 */
using Tutor.Foundation.HTTP;
using Tutor.Foundation.Service;
using Tutor.Foundation.Util.Extension;
using Tutor.Logic.ViewModel;
using Tutor.Student.MVVM.ViewModel;
using Tutor.UI.Control;

using System;
using System.Windows;
using System.Windows.Threading;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.View;
using Tutor.Student.MVVM.Interface;
using System.Windows.Controls;

namespace Tutor.Student.MVVM.View
{
	public partial class LessonHomeworkReportWebPage : Page, IToastService, INavigationService, INavigation
	{
		#region Intialization and Cleanup
		public Int32 GoBackSteps { get; set; }

		readonly String _pageTitle = "作业报告";
		private readonly String _url;

		public LessonHomeworkReportWebPage(string url)
		{
			this.InitializeComponent();


			this._url = url;

			WebView.SetBrowserVerticalAlignment(VerticalAlignment.Stretch);
		}

		public void Dispose()
		{
			this.Cleanup();
		}
		#endregion


		#region Toast

		public void ShowToast(String message, Boolean autoHide = true)
		{
			UIHelper.RunInUIThread(() =>
			{
				// The current toast is hidden first so that a new message replaces it rather than
				// stacking.
				TutorToastMessage.Hide(this.ToastContainer);
				TutorToastMessage.Show(this.ToastContainer, message, autoHide);
			});
		}

		public void HideToast()
		{
			UIHelper.RunInUIThread(() =>
			{
				TutorToastMessage.Hide(this.ToastContainer);
			});
		}
		#endregion


		#region INavigationService
		public void GoBack()
		{
			UIHelper.RunInUIThread(() =>
			{
				NavigationService?.GoBack();
			});
		}

		public void Navigate(Object content, Type pageType)
		{
			// Only answer-analysis navigation is handled, and requests for any other page type are
			// ignored. The content is expected to be a URL string whose query carries an
			// analysisUrl parameter.
			if (pageType == typeof(AnswerAnalysisPage))
			{
				var strUrl = new Uri(content as String);
				var qQuery = HttpUtility.ParseQueryString(strUrl.Query);
				String analysisUrl = qQuery["analysisUrl"];

				if (String.IsNullOrEmpty(analysisUrl))
				{
					return;
				}

				Int32 questionIndex;
				// If the start value is missing or cannot be parsed, TryParse leaves the index at
				// 0, so the analysis opens at the first question.
				Int32.TryParse(HttpUtility.ParseQueryString(analysisUrl)["start"], out questionIndex);


				if (questionIndex == 0)
				{
					questionIndex = 0;
				}

				UIHelper.RunInUIThread(() =>
				{
					NavigationService?.Navigate(new AnswerAnalysisPage(analysisUrl, questionIndex));
				});
			}
		}
		#endregion


		#region Event Handling

		private void OnPageLoaded(Object sender, RoutedEventArgs e)
		{
			IMainViewModel viewModel = MainWindowProvider.ViewModel;
			viewModel.SetCanGoback(true);
			viewModel.SetEpisodeTitle(_pageTitle);


			CommonLogger.Info($"Navigate to reportUrl: {_url}");
			this.LoadWebView(this._url);
		}


		private void OnPageUnloaded(Object sender, RoutedEventArgs e)
		{
			this.Cleanup();
		}
		#endregion


		#region Load & Cleanup
		private void LoadWebView(String url)
		{
			UIHelper.RunInUIThread(() =>
			{
				this.WebView.Load(url, VerticalAlignment.Center, VerticalAlignment.Center, toast: this, navigator: this);
			});
		}


		private void Cleanup()
		{
			this.WebView.Dispose();
		}
		#endregion
	}
}
