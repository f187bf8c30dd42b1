/*
 * The home page of the other students: their lessons under subject and type filters
 * (LessonListViewModel over the product filters and GetProductsApi), lesson search
 * (SearchProductsPageViewModel), the profile and the settings. Lists load their next cursor page
 * when scrolled to the end.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Tutor.Foundation.Json;
using Tutor.Foundation.Service;
using Tutor.Logic.API;
using Tutor.Logic.View;
using Tutor.Logic.ViewModel;
using Tutor.Student.MVVM.Control;
using Tutor.UI.Control;

namespace Tutor.Student.MVVM.View
{
    public partial class HomePage : Page, ILogicPage, ILoadingService, IToastService, IScrollViewerService
    {
        /// <summary>
        /// Stays null until the filter entries arrive, so every handler that uses it checks it with
        /// ?.
        /// </summary>
        private LessonListViewModel Lessons { get; set; }

        private SearchProductsPageViewModel Search { get; }

        private readonly ProductFilterEntriesApi _filterApi;

        public HomePage()
        {
            InitializeComponent();
            SearchTab.DataContext = Search = new SearchProductsPageViewModel(this, this);
            // Filters are requested in the constructor. The lesson list is built only once they
            // arrive, on the UI thread. A failed request shows a toast instead.
            _filterApi = new ProductFilterEntriesApi
            {
                CompleteHandler = entries => UIHelper.RunInUIThread(() => OnFilterEntries(entries)),
                ErrorHandler = e => ShowToast("课程获取失败")
            };
            _filterApi.StartRequest();
        }

        private void OnFilterEntries(List<ProductFilterEntriesVo> entries)
        {
            LessonTab.DataContext = Lessons = new LessonListViewModel(entries, this, this, this);
            // The first entry sets the subject and the second sets the type, so at least two
            // entries are needed.
            Lessons.CurrentSelectedSubject = DefaultOption(entries[0]);
            Lessons.CurrentSelectedType = DefaultOption(entries[1]);
        }

        private static OptionVo DefaultOption(ProductFilterEntriesVo entry)
        {
            // Uses the option whose id matches DefaultOptionId, otherwise the first option, and is
            // null when there are no options.
            return entry.Options.FirstOrDefault(o => o.Id == entry.DefaultOptionId) ?? entry.Options.FirstOrDefault();
        }

        private static bool AtEnd(ScrollChangedEventArgs e)
        {
            // Only downward scrolls count. For example, offset 700 plus viewport 300 reaches
            // extent 1000 and triggers the next page.
            return e.VerticalChange > 0 && e.VerticalOffset + e.ViewportHeight >= e.ExtentHeight;
        }

        private void OnLessonScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (AtEnd(e)) Lessons?.RequestNextPageIfPossible();
        }

        private void OnLessonRefresh(NetworkErrorHintControl sender)
        {
            Lessons?.RefreshLessonList(true);
        }

        private void OnSearchClick(object sender, RoutedEventArgs e)
        {
            // The search click and the retry pass true, while the end-of-list scroll passes false
            // for the same text.
            Search.StartSearch(SearchTextBox.Text, true);
        }

        private void OnSearchRefresh(NetworkErrorHintControl sender)
        {
            Search.StartSearch(SearchTextBox.Text, true);
        }

        private void OnSearchScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (AtEnd(e)) Search.StartSearch(SearchTextBox.Text, false);
        }

        /// <summary>
        /// A lesson of the list or of the search results opens its lesson home.
        /// </summary>
        private void OnProductClick(object sender, MouseButtonEventArgs e)
        {
            // Items in both the lesson list and the search results are BaseProductListItemVo, so
            // one handler serves both.
            if ((sender as FrameworkElement)?.DataContext is BaseProductListItemVo item)
            {
                NavigationService?.Navigate(new LessonHomePage(item));
            }
        }

        private void OnPageUnloaded(object sender, RoutedEventArgs e)
        {
            Cleanup();
        }

        /// <summary>
        /// Lessons is null if the filters never arrived.
        /// </summary>
        public void Cleanup()
        {
            _filterApi.Cleanup();
            Lessons?.Cleanup();
            Search.Cleanup();
        }

        public bool OnPageKillFocus()
        {
            return false;
        }

        public bool HitTest(Point pt)
        {
            return false;
        }

        public void ShowLoading()
        {
            UIHelper.RunInUIThread(() => TutorLoading.Show(LayoutRoot, TutorLoadingStyle.Foreground));
        }

        public void HideLoading()
        {
            UIHelper.RunInUIThread(() => TutorLoading.Hide(LayoutRoot));
        }

        public void ShowToast(string content, bool autoHide = true)
        {
            UIHelper.RunInUIThread(() => TutorToastMessage.Show(ToastContainer, content, autoHide));
        }

        public void HideToast()
        {
            UIHelper.RunInUIThread(() => TutorToastMessage.Hide(ToastContainer));
        }

        /// <summary>
        /// Scrolling acts only on the lesson list's viewer, not on the search results.
        /// </summary>
        public void ScrollToTop()
        {
            LessonScrollViewer.ScrollToTop();
        }

        public void ScrollToBottom()
        {
            LessonScrollViewer.ScrollToBottom();
        }
    }
}
