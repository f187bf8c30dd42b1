/*
 * Loads the student's summary for the profile panel and keeps two visibility flags for the main
 * content and the network error hint. Refresh throttles itself: a successful load is reused for
 * 300 seconds. While a request runs, both panels are hidden. Success shows the content, and an
 * error shows the hint.
 */
using System.Windows;
using Tutor.Foundation.Proto.Extension;
using Tutor.Foundation.Service;
using Tutor.Foundation.Util;
using Tutor.Logic.API;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;


namespace Tutor.Student.MVVM.Control
{
    public class MyProfileViewModel : TutorViewModelBase
    {
        private readonly ILoadingService _loadingService;
        private string _nickName;
        private string _avatarId;

        /// <summary>
        /// 内容区域是否可视
        /// </summary>
        private Visibility _mainContentVisibility = Visibility.Hidden;

        /// <summary>
        /// 网络状态提示是否可视
        /// </summary>
        private Visibility _networkErrorHintVisibility = Visibility.Hidden;

        public MyProfileViewModel(ILoadingService loadingService)
        {
            this._loadingService = loadingService;
        }

        /// <summary>
        /// Set only after a successful load, and starts at 0, so the first call always requests.
        /// Failed requests never update it, so each later call retries.
        /// </summary>
        private long LastRefreshTimestamp { get; set; }

        public string Nickname {
            get { return _nickName; }
            set { Set(() => Nickname, ref _nickName, value); }
        }

        public string AvatarId {
            get { return _avatarId; }
            set { Set(() => AvatarId, ref _avatarId, value); }
        }

        public Visibility MainContentVisibility {
            get { return _mainContentVisibility; }
            set { Set(() => MainContentVisibility, ref _mainContentVisibility, value); }
        }

        public Visibility NetworkErrorHintVisibility {
            get { return _networkErrorHintVisibility; }
            set { Set(() => NetworkErrorHintVisibility, ref _networkErrorHintVisibility, value); }
        }

        public void Refresh()
        {
            // Example: a success at T followed by a call at T+120000 gives 120000, which is inside
            // the window, so the call returns. At T+300000 or later, or if the clock moved
            // backwards so the difference is 0 or less, a new request starts.
            var time = TimeManager.UtcNowMillisecond - LastRefreshTimestamp;

            // 本次更新结果距当前时间少于300秒，视为仍然有效
            if (time > 0 && time < 300 * 1000)
            {
                return;
            }

            _loadingService.ShowLoading();

            MainContentVisibility = Visibility.Hidden;
            // Collapsed, not Hidden, removes the error hint from layout while loading, so a
            // previous error does not stay on screen.
            NetworkErrorHintVisibility = Visibility.Collapsed;

            var api = new StudentSummaryApi {
                CompleteHandler = user => {
                    NetworkErrorHintVisibility = Visibility.Hidden;
                    MainContentVisibility = Visibility.Visible;
                    // The user's id is passed as a string along with the nickname into
                    // FormatUserName.
                    Nickname = user.Nickname.FormatUserName(user.Id.ToString());
                    AvatarId = user.Avatar;

                    LastRefreshTimestamp = TimeManager.UtcNowMillisecond;

                    _loadingService.HideLoading();
                },
                ErrorHandler = (ApiErrorMessage msg) => {
                    NetworkErrorHintVisibility = Visibility.Visible;
                    _loadingService.HideLoading();
                }
            };
            // Registers the request with the base class's cleanup list before starting it.
            AddToCleanupList(api);
            api.StartRequest();
        }
    }
}
