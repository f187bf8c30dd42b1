/*
 * A view model for a student's paged episode list. One StudentEpisodeListApi object is reused for
 * every request. RequestEpisode sets its status and page, attaches the completion and error
 * handlers, and starts it. The handlers then run on the UI thread, where they refill the bound
 * collections, set the empty, error and paging flags, and hide the loading indicator. Only one of
 * the two collections is filled at a time, chosen by IsPendingEpisode.
 */
using System;
using System.Windows;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight.Ioc;
using Tutor.Foundation.Json;
using Tutor.Foundation.Service;
using Tutor.Logic.ViewModel;
using Tutor.Logic.API;
using Tutor.Logic.API.Base;
using Tutor.Logic.Message;
using Tutor.Student.MVVM.Model;
namespace Tutor.Student.MVVM.ViewModel
{
    public sealed class EpisodeListPageViewModel : TutorViewModelBase, IDisposable
    {
        /// <summary>
        /// The status values sent to the shared API object; the two request methods differ only in
        /// which of these they assign.
        /// </summary>
        private static string pending = "pending";
        private static string settled = "settled";
        /// <summary>
        /// This is read twice: when a request picks its status, and again when the reply is loaded
        /// to pick which collection receives the items.
        /// </summary>
        public bool IsPendingEpisode { get; set; } = true;
        private Visibility _backDoorTextBoxVisibility = Visibility.Hidden;
        private int _totalPageCount = 1;
        private Visibility _pagingControlVisibility = Visibility.Hidden;
        /// <summary>
        /// The field initializer runs under both constructors, so SimpleIoc must already hold an
        /// IUserInfoService with a User when this view model is built.
        /// </summary>
        private StudentEpisodeListApi _episodeListApi = new StudentEpisodeListApi(pending, 0, SimpleIoc.Default.GetInstance<IUserInfoService>().User.UserType);

        /// <summary>
        /// The attributes make SimpleIoc pick this constructor while the error-level Obsolete
        /// blocks direct calls. It loads the service's page immediately and leaves the loading and
        /// scroll services unset.
        /// </summary>
        [PreferredConstructorAttribute]
        [Obsolete("design only", true)]
        public EpisodeListPageViewModel(IStudentEpisodePageService studentService)
        {
            PendingEpisodes = new ObservableCollection<EpisodeListItem>();
            FinishedEpisodes = new ObservableCollection<EpisodeListItem>();
            ReloadEpisodePage(studentService.StudentEpisodePage);
        }

        /// <summary>
        /// StudentId must be assigned before StudentName, because the StudentName setter reads
        /// StudentId to build the fallback name for a student without a nickname.
        /// </summary>
        public EpisodeListPageViewModel(StudentSummaryVo student, ILoadingService loadingService, IScrollViewerService scrollViewerService)
        {
            PendingEpisodes = new ObservableCollection<EpisodeListItem>();
            FinishedEpisodes = new ObservableCollection<EpisodeListItem>();
            StudentId = student.Id;
            Student = student;
            StudentName = student.Nickname;
            _loadingService = loadingService;
            _scrollViewerService = scrollViewerService;
        }

        public ObservableCollection<EpisodeListItem> PendingEpisodes { get; }
        public ObservableCollection<EpisodeListItem> FinishedEpisodes { get; }

        public Visibility BackDoorTextBoxVisibility
        {
            get => _backDoorTextBoxVisibility;
            set => Set(() => BackDoorTextBoxVisibility, ref _backDoorTextBoxVisibility, value);
        }

        public int TotalPageCount
        {
            get { return _totalPageCount; }
            // Visibility follows the count: 1 hides the paging control and 2 or more shows it.
            set
            {
                Set(() => TotalPageCount, ref _totalPageCount, value);
                PagingControlVisibility = value > 1 ? Visibility.Visible : Visibility.Hidden;
            }
        }
        
        public bool EpisodeIsEmpty
        {
            get { return _episodeIsEmpty; }
            set { Set(() => EpisodeIsEmpty, ref _episodeIsEmpty, value); }
        }

        public int StudentId { get; set; }

        public StudentSummaryVo Student { get; set; }

        private string _studentName;
        public string StudentName
        {
            get { return _studentName; }
            set
            {
                // An empty or null name becomes the AnonymousStudent resource text plus the last
                // four digits of StudentId, zero-padded. For example, Id 123456 gives 3456 and Id
                // 7 gives 0007.
                if (string.IsNullOrEmpty(value))
                {
                    var anonymousStudentMark = Application.Current.FindResource("AnonymousStudent")?.ToString();
                    var serial = StudentId % 10000;
                    value = string.Format("{0}{1:D4}", anonymousStudentMark, serial);
                }

                Set(() => StudentName, ref _studentName, value);
            }
        }

        private int _currentPageIndex;
        public int CurrentPageIndex
        {
            get { return _currentPageIndex; }
            set { Set(() => CurrentPageIndex, ref _currentPageIndex, value); }
        }

        public Visibility PagingControlVisibility
        {
            get { return _pagingControlVisibility; }
            set { Set(() => PagingControlVisibility, ref _pagingControlVisibility, value); }
        }

        private bool _needDisplayRedPoint;
        private bool _episodeIsEmpty;
        private readonly IScrollViewerService _scrollViewerService;
        private readonly ILoadingService _loadingService;
        public bool NeedDisplayRedPoint
        {
            get => _needDisplayRedPoint;
            set => Set(() => NeedDisplayRedPoint, ref _needDisplayRedPoint, value);
        }

        private bool _isRequestError;
        public bool IsRequestError
        {
            get => _isRequestError;
            set => Set(() => IsRequestError, ref _isRequestError, value);
        }

        /// <summary>
        /// Both request methods mutate the one shared API object, assigning status and page before
        /// StartRequest.
        /// </summary>
        private void RequestPendingEpisode(int pageIndex)
        {
            var status = pending;
            _episodeListApi.Status = status;
            _episodeListApi.CurrentPage = pageIndex;
            _episodeListApi.StartRequest();
        }

        private void RequestSettledEpisode(int pageIndex)
        {
            var status = settled;
            _episodeListApi.Status = status;
            _episodeListApi.CurrentPage = pageIndex;
            _episodeListApi.StartRequest();
        }

        /// <summary>
        /// Each request shows the loading indicator, which is hidden again only by the completion
        /// or error handler. It also clears the empty flag so the empty-state view is hidden while
        /// waiting.
        /// </summary>
        public void RequestEpisode(int pageIndex)
        {
            _loadingService.ShowLoading();
            _scrollViewerService.ScrollToTop();
            EpisodeIsEmpty = false;
            // Cleanup (the page unloading) takes the handlers off; a page loaded again asks anew.
            _episodeListApi.CompleteHandler = OnEpisodeListApiComplete;
            _episodeListApi.ErrorHandler = OnEpisodeListApiError;
            if (IsPendingEpisode)
                RequestPendingEpisode(pageIndex);
            else
                RequestSettledEpisode(pageIndex);
        }

        /// <summary>
        /// Both collections are cleared first, so after a reload only the list matching
        /// IsPendingEpisode holds items. A null page counts as empty, and TotalPage at zero or
        /// below is clamped to 1. For example, TotalPage 0 gives TotalPageCount 1 and hides paging.
        /// </summary>
        private void ReloadEpisodePage(StudentEpisodePage page)
        {
            PendingEpisodes.Clear();
            FinishedEpisodes.Clear();
            IsRequestError = false;
            if (page != null)
            {
                EpisodeIsEmpty = page.List.Count <= 0;
                var totalPageCount = page.PageInfo.TotalPage;
                TotalPageCount = totalPageCount <= 0 ? 1 : totalPageCount;
                if (IsPendingEpisode)
                {
                    foreach (var episode in page.List)
                    {
                        PendingEpisodes.Add(new EpisodeListItem(episode));
                    }
                }
                else
                {
                    foreach (var episode in page.List)
                    {
                        FinishedEpisodes.Add(new EpisodeListItem(episode));
                    }
                }
            }
            else
            {
                EpisodeIsEmpty = true;
            }
        }

        /// <summary>
        /// The bound collections and properties are changed inside UIHelper.RunInUIThread, whatever
        /// thread the API reports on.
        /// </summary>
        private void OnEpisodeListApiComplete(StudentEpisodePage page)
        {
            UIHelper.RunInUIThread(() =>
            {
                ReloadEpisodePage(page);
                _loadingService.HideLoading();
            });
        }

        /// <summary>
        /// On error both lists are emptied and the error and empty flags set, while TotalPageCount
        /// keeps its last value.
        /// </summary>
        private void OnEpisodeListApiError(ApiErrorMessage message)
        {
            UIHelper.RunInUIThread(() =>
            {
                PendingEpisodes.Clear();
                FinishedEpisodes.Clear();
                IsRequestError = true;
                EpisodeIsEmpty = true;
                _loadingService.HideLoading();
            });
        }

        /// <summary>
        /// The null-conditional call lets Cleanup run after Dispose has dropped the API object.
        /// </summary>
        public override void Cleanup()
        {
            _episodeListApi?.Cleanup();
            base.Cleanup();
        }

        /// <summary>
        /// After this the view model holds no API object, so RequestEpisode can no longer be used.
        /// </summary>
        public void Dispose()
        {
            _episodeListApi.Dispose();
            _episodeListApi = null;
        }
    }
}
