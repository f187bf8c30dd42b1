/*
 * Shows an entrance exam report whose view model is built from the report once the page loads. The
 * constructor enables back navigation and sets the title from the exam name. The analysis button
 * overlays a web view on the report, hovering an image toggles a tips popup, and a link opens the
 * full web report in the default browser.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Tutor.Foundation.Json;
using Tutor.Logic.URL;
using Tutor.Logic.View;
using Tutor.Student.MVVM.ViewModel;
using Tutor.Foundation.Util;
using Tutor.Student.MVVM.Control;

namespace Tutor.Student.MVVM.View
{
    public partial class EntranceExamReportPage : Page, INavigation
    {
        /// <summary>
        /// The view model is null until PageRootLoaded runs, so the analysis click handler depends
        /// on the page having loaded first.
        /// </summary>
        private EntranceExamReportPageViewModel _context;
        private readonly EntranceExamReportVo _report;

        public int GoBackSteps { get; set; }

        public EntranceExamReportPage(EntranceExamReportVo report)
        {
            _report = report;
            InitializeComponent();
            var vm = MainWindowProvider.ViewModel;
            vm.SetCanGoback(true);
            vm.SetEpisodeTitle(report.Exam.Name);
        }

        private void ImageButtonWithTextClick(object sender, RoutedEventArgs e)
        {
            // The index 0 is appended to the report's analysis URL, and the same index is passed
            // to the control.
            var url = string.Format("{0}{1}", _context.Report.AnalysisUrl, 0);
            var analysisControl = new AnswerAnalysisWebViewControl(0, url, true, "返回报告页");
            analysisControl.DismissHandler = () => AnalysisContainer.Children.Clear();
            // Clearing first keeps at most one analysis view in the container, and dismissing the
            // view clears it again.
            AnalysisContainer.Children.Clear();
            // The high z-index draws the view above its siblings in the container.
            Panel.SetZIndex(analysisControl, 1000);
            AnalysisContainer.Children.Add(analysisControl);
        }

        private void PageRootLoaded(object sender, RoutedEventArgs e)
        {
            _context = new EntranceExamReportPageViewModel(_report);
            DataContext = _context;
        }

        private void ImageMouseEnter(object sender, MouseEventArgs e)
        {
            TipsPop.IsOpen = true;
        }

        private void ImageMouseLeave(object sender, MouseEventArgs e)
        {
            TipsPop.IsOpen = false;
        }

        private void GetMoreEpisodeClick(object sender, RoutedEventArgs e)
        {
            // The exam's JamId and a fixed client tag form the web report URL.
            var url = UrlFactory.GetTutorEntranceExamWebReportUrl(_report.Exam.JamId, "pc-student");
            LauncherUtil.LaunchUrlWithDefaultBrowser(url);
        }
    }
}
