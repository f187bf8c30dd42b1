/*
 * Hosts an answer-analysis web view inside a page, creating it when the page loads rather than in
 * the constructor. Loading also turns on back navigation and sets the title in the main window's
 * view model. Dismissing the view steps the page's navigation back.
 */
using System.Windows;
using System.Windows.Controls;
using static Tutor.Foundation.Util.Logger;
using Tutor.Student.MVVM.Control;

namespace Tutor.Student.MVVM.View
{
    public partial class AnswerAnalysisPage : Page
    {
        private readonly string _pageTitle = "解析";
        private readonly string _url;
        private readonly int _questionIndex;

        public AnswerAnalysisPage(string url, int questionIndex = 0)
        {
            InitializeComponent();
            _url = url;
            _questionIndex = questionIndex ;
        }

        private void OnPageLoaded(object sender, RoutedEventArgs e)
        {
            var vm = MainWindowProvider.ViewModel;
            vm.SetCanGoback(true);
            vm.SetEpisodeTitle(_pageTitle);
            CommonLogger.Info($"Navigate to analysisUrl: {_url}");
            // The index and URL from the constructor go to the control along with the caption for
            // its back button.
            var analysisControl = new AnswerAnalysisWebViewControl(_questionIndex, _url, true, "返回报告页");
            analysisControl.DismissHandler = () =>
            {
                // NavigationService is null when no navigator hosts the page, and in that case
                // dismissing does nothing.
                if (NavigationService==null) return;
                NavigationService.GoBack();
            };

            AnalysisContainer.Children.Add(analysisControl);
        }
    }
}
