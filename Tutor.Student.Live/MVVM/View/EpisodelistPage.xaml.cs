/*
 * The episode list of one-to-one and multi-user students: pending or finished episodes, a page
 * at a time, through EpisodeListPageViewModel. The paging control counts pages from 1. An episode
 * opens its live or replay page through EpisodeEntryAgent, as on the lesson home page; the menu
 * signs out through the main view model and opens About. A jam row opens its jam detail page.
 */
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Ioc;
using Tutor.Foundation.Json;
using Tutor.Foundation.Service;
using Tutor.Logic.View;
using Tutor.Logic.ViewModel;
using Tutor.Student.Agent;
using Tutor.Student.MVVM.Control;
using Tutor.Student.MVVM.Model;
using Tutor.Student.MVVM.ViewModel;
using Tutor.UI.Control;
using Tutor.UI.View;

namespace Tutor.Student.MVVM.View
{
    public partial class EpisodelistPage : Page, ILogicPage, ILoadingService, IScrollViewerService
    {
        /// <summary>
        /// Created once in the constructor and also used as the DataContext. The paging handlers
        /// and RequestPage read it.
        /// </summary>
        private EpisodeListPageViewModel Context { get; }

        /// <summary>
        /// Holds the agent for the latest episode click, so that both a new click and Cleanup reach
        /// it.
        /// </summary>
        private EpisodeEntryAgent _episodeEntryAgent;

        public EpisodelistPage()
        {
            InitializeComponent();
            // The user comes from the IUserInfoService registered at sign-in. The page itself
            // serves as both the loading service and the scroll service.
            DataContext = Context = new EpisodeListPageViewModel(SimpleIoc.Default.GetInstance<IUserInfoService>().User, this, this);
            // Every paging button goes through RequestPage with a 1-based index. For example, Next
            // on page 3 asks for page 4.
            Paging.ClickFirstPage = (s, e) => RequestPage(1);
            Paging.ClickPrevPage = (s, e) => RequestPage(Paging.CurrentPageIndex - 1);
            Paging.ClickNextPage = (s, e) => RequestPage(Paging.CurrentPageIndex + 1);
            Paging.ClickLastPage = (s, e) => RequestPage(Paging.TotalPageCount);
            // Enter reloads whatever index the paging control currently holds.
            Paging.EnterKeyDown = (s, e) => RequestPage(Paging.CurrentPageIndex);
            MenuList.ClickAboutUs += OnAboutUs;
        }

        private void RequestPage(int page)
        {
            // The paging control and the view model both keep the 1-based index, so a retry can
            // reload the same page later.
            Paging.CurrentPageIndex = page;
            Context.CurrentPageIndex = page;
            // The server counts pages from 0, as the view model's first request does.
            Context.RequestEpisode(page - 1);
        }

        private void OnPageLoaded(object sender, RoutedEventArgs e)
        {
            RequestPage(1);
        }

        private void OnPendingChecked(object sender, RoutedEventArgs e)
        {
            // Context is set only after InitializeComponent, so a Checked event raised while the
            // XAML loads finds it null and is ignored.
            if (Context == null) return;
            Context.IsPendingEpisode = true;
            // Switching between pending and finished lists always restarts at page 1.
            RequestPage(1);
        }

        private void OnFinishedChecked(object sender, RoutedEventArgs e)
        {
            Context.IsPendingEpisode = false;
            RequestPage(1);
        }

        private void OnEpisodeClick(object sender, RoutedEventArgs e)
        {
            var item = (sender as FrameworkElement)?.DataContext as EpisodeListItem;
            // A jam row with a lesson opens its detail page. Any other row must hold an episode,
            // or the click does nothing.
            if (item?.StudentAgendaItem is LessonJamAgendaItemVo && item.Lesson != null)
            {
                NavigationService?.Navigate(new JamDetailPage(item));
                return;
            }

            var episode = item?.StudentAgendaItem as EpisodeAgendaItemVo;
            if (episode == null)
            {
                return;
            }

            ShowLoading();
            // A previous entry agent is cleaned up before it is replaced.
            _episodeEntryAgent?.Cleanup();
            _episodeEntryAgent = new EpisodeEntryAgent(episode.Id)
            {
                ErrorHandler = message => UIHelper.RunInUIThread(ShowEntryFailure),
                CompleteHandler = (detail, teams, pageName) => UIHelper.RunInUIThread(() =>
                {
                    // A completion without a page name counts as an entry failure and shows the
                    // same toast as an error.
                    if (pageName == null)
                    {
                        ShowEntryFailure();
                        return;
                    }
                    HideLoading();
                    // The room page is built by LessonHomePage.CreateRoomPage from the episode
                    // detail, teams and page name. This is the same entry used on the lesson home
                    // page.
                    NavigationService?.Navigate(LessonHomePage.CreateRoomPage(pageName, detail, null, teams, null, null, 0, 0));
                })
            };
            _episodeEntryAgent.StartAgent();
        }

        private void ShowEntryFailure()
        {
            HideLoading();
            TutorToastMessage.Show(LayoutRoot, "进入教室异常，请重试", true);
        }

        private void OnAboutUs(object sender, RoutedEventArgs e)
        {
            // Opening About clears the red point on both the main view model and this page's view
            // model.
            ViewModelLocator.Main.NeedDisplayRedPoint = false;
            Context.NeedDisplayRedPoint = false;
            var aboutWindow = new AboutWindow { Owner = Application.Current.MainWindow };
            aboutWindow.SetUpdateAvailable(ViewModelLocator.Main.GetUpdateAvailable());
            // The version handler is attached only while the dialog is open. ShowDialog blocks
            // until the dialog closes, and the handler is then detached.
            Foundation.Update.UpdateInfoHelper.VersionUpdate += aboutWindow.VersionChanged;
            aboutWindow.ShowDialog();
            Foundation.Update.UpdateInfoHelper.VersionUpdate -= aboutWindow.VersionChanged;
        }

        private void OnNetworkErrorRefresh(NetworkErrorHintControl sender)
        {
            // A network retry reloads the page the view model last requested.
            RequestPage(Context.CurrentPageIndex);
        }

        private void OnPageUnloaded(object sender, RoutedEventArgs e)
        {
            Cleanup();
        }

        /// <summary>
        /// Cleans up the entry agent, if any, and the view model.
        /// </summary>
        public void Cleanup()
        {
            _episodeEntryAgent?.Cleanup();
            Context.Cleanup();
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
            // Marshalled to the UI thread, so the view model can call this from its request
            // callbacks.
            UIHelper.RunInUIThread(() => TutorLoading.Show(LayoutRoot, TutorLoadingStyle.Foreground));
        }

        /// <summary>The view model hides the loading when a page has come in or failed.</summary>
        public void HideLoading()
        {
            UIHelper.RunInUIThread(() =>
            {
                TutorLoading.Hide(LayoutRoot);
                // Hiding the loading also copies the view model's total page count into the paging
                // control and refreshes its buttons, so the paging control stays in step with the
                // last response.
                Paging.TotalPageCount = Context.TotalPageCount;
                Paging.SetButtonEnable();
            });
        }

        public void ScrollToTop()
        {
            EpisodeScrollViewer.ScrollToTop();
        }

        public void ScrollToBottom()
        {
            EpisodeScrollViewer.ScrollToBottom();
        }
    }
}
