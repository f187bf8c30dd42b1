/*
 * Fetches the student's profile summary from the server and exposes the nickname, the avatar id
 * and two visibility flags for the view to bind to. Refresh returns early if the last successful
 * load was under five minutes ago. Otherwise it shows the injected loading indicator, hides the
 * content and starts the request. One continuation fills the properties on success, and another
 * shows the network error hint on any other outcome. Both continuations hide the loading
 * indicator, and only the success path records the time, so a failed load is retried on the next
 * call.
 */
using System.Threading;
using System.Threading.Tasks;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto.Extension;
using Tutor.Foundation.Service;
using Tutor.Foundation.Util;
using Tutor.Foundation.Util.Extension;
using Tutor.Logic.ViewModel;
using Tutor.Student.API;

namespace Tutor.Student.MVVM.Control
{
    public class MyProfileViewModel : TutorViewModelBase
    {
        private readonly ILoadingService _loadingService;

        private string _nickName;
        public string Nickname
        {
            get => _nickName;
            set => Set(() => Nickname, ref _nickName, value);
        }
        
        private string _avatarId;
        public string AvatarId
        {
            get => _avatarId;
            set => Set(() => AvatarId, ref _avatarId, value);
        }
        
        private System.Windows.Visibility _mainContentVisibility = System.Windows.Visibility.Hidden;
        public System.Windows.Visibility MainContentVisibility
        {
            get => _mainContentVisibility;
            set => Set(() => MainContentVisibility, ref _mainContentVisibility, value);
        }

        private System.Windows.Visibility _networkErrorHintVisibility = System.Windows.Visibility.Hidden;

        public System.Windows.Visibility NetworkErrorHintVisibility
        {
            get => _networkErrorHintVisibility;
            set => Set(() => NetworkErrorHintVisibility, ref _networkErrorHintVisibility, value);
        }

        public MyProfileViewModel(ILoadingService loadingService)
        {
            _loadingService = loadingService;
        }

        /// <summary>
        /// Starts at 0, so on the first call the elapsed time is the whole current millisecond
        /// clock value, far above five minutes, and a load always runs.
        /// </summary>
        private long LastRefreshTimestamp { get; set; }

        public void Refresh()
        {
            // 5分钟内已刷新，则不再刷新
            long elapsed = TimeManager.UtcNowMillisecond - LastRefreshTimestamp;
            // Example: a load 2 minutes ago gives elapsed 120000, which is under 300000, so
            // nothing is requested. If the clock has moved behind the stored stamp, elapsed is
            // negative and a new load goes ahead.
            if (elapsed > 0 && elapsed < 1000 * 60 * 5)
            {
                return;
            }
            _loadingService.ShowLoading();
            MainContentVisibility = System.Windows.Visibility.Hidden;
            NetworkErrorHintVisibility = System.Windows.Visibility.Collapsed;
            var api = new SummaryApi();
            var dataTask = api.RequestSummaryAsync();
            
            // Success
            dataTask.ContinueWith(task =>
            {
                StudentSummaryVo data = task.Result;
                NetworkErrorHintVisibility = System.Windows.Visibility.Hidden;
                MainContentVisibility = System.Windows.Visibility.Visible;
                Nickname = data.Nickname.FormatUserName(data.Id.ToString());
                AvatarId = data.Avatar;
                // Stamped only after the data is applied, so the five-minute window counts from
                // the last load that succeeded.
                LastRefreshTimestamp = TimeManager.UtcNowMillisecond;
                _loadingService.HideLoading();
            }, CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.Current);
            
            // Fail
            dataTask.ContinueWith(task =>
            {
                NetworkErrorHintVisibility = System.Windows.Visibility.Visible;
                _loadingService.HideLoading();
            }, CancellationToken.None, TaskContinuationOptions.NotOnRanToCompletion, TaskScheduler.Current);
            
            dataTask.IgnoreExceptions();
        }
    }
}
