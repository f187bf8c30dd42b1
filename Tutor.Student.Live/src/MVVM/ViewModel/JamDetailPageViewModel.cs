/*
 * Drives a page that shows one exam session's state, built from a server detail response and the
 * local clock. A constructor stores the services and calls Init, which creates the detail request
 * and a 200 ms dispatcher timer. StartRequestJamDetail fetches the detail, and OnJamDetailComplete
 * stores it and either shows a message, navigates, or starts the timer and a reward request. Each
 * tick, UpdateJamStartTime turns the time to start and to end into a JamRoomStatus. The RoomStatus
 * setter then refreshes the image, the visibilities, the texts and the button. Reinit and Cleanup
 * undo this wiring.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using Tutor.Foundation.Json;
using Tutor.Foundation.Service;
using Tutor.Foundation.Util;
using Tutor.Logic.API;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;
using Tutor.Student.MVVM.Model;
using Tutor.Student.MVVM.View;

namespace Tutor.Student.MVVM.ViewModel
{
    public class JamDetailPageViewModel : TutorViewModelBase
    {
        #region property
        /// <summary>
        /// Pack URI prefix for images in this assembly; each room status appends its own file name
        /// to it.
        /// </summary>
        private const string ImagePathPerfix = "pack://application:,,,/Tutor.Student.Live;component/Resource/Image/";

        /// <summary>
        /// Set inside the RoomStatus setter and turned into a BitmapImage at the end of that same
        /// setter.
        /// </summary>
        private string _imageSourcePath = string.Empty;

        private LessonJamDetailVo _jamDetail;

        public LessonJamDetailVo JamDetail
        {
            get { return _jamDetail; }
            set { Set(() => JamDetail, ref _jamDetail, value); }
        }

        private string _titleText;

        public string TitleText
        {
            get { return _titleText; }
            set { Set(() => TitleText, ref _titleText, value); }
        }

        private string _subTitleText;

        public string SubTitleText
        {
            get { return _subTitleText; }
            set { Set(() => SubTitleText, ref _subTitleText, value); }
        }

        private string _jamStartInDayText;

        public string JamStartInDayText
        {
            get { return _jamStartInDayText; }
            set { Set(() => JamStartInDayText, ref _jamStartInDayText, value); }
        }

        private string _jamStartInHourText;

        public string JamStartInHourText
        {
            get { return _jamStartInHourText; }
            set { Set(() => JamStartInHourText, ref _jamStartInHourText, value); }
        }

        private string _jamCountDownText;

        public string JamCountDownText
        {
            get { return _jamCountDownText; }
            set { Set(() => JamCountDownText, ref _jamCountDownText, value); }
        }

        private string _enterJamButtonContent;

        public string EnterJamButtonContent
        {
            get { return _enterJamButtonContent; }
            set { Set(() => EnterJamButtonContent, ref _enterJamButtonContent, value); }
        }

        private Visibility _jamStartTimeVisibility;

        public Visibility JamStartTimeVisibility
        {
            get { return _jamStartTimeVisibility; }
            set { Set(() => JamStartTimeVisibility, ref _jamStartTimeVisibility, value); }
        }

        private Visibility _jamCountDownVisibility;

        public Visibility JamCountDownVisibility
        {
            get { return _jamCountDownVisibility; }
            set { Set(() => JamCountDownVisibility, ref _jamCountDownVisibility, value); }
        }

        private ImageSource _imageSource;

        public ImageSource ImageSource
        {
            get { return _imageSource; }
            set { Set(() => ImageSource, ref _imageSource, value); }
        }

        private bool _enterJamButtonEnabled;

        public bool EnterJamButtonEnabled
        {
            get { return _enterJamButtonEnabled; }
            set { Set(() => EnterJamButtonEnabled, ref _enterJamButtonEnabled, value); }
        }

        private Thickness _enterJamButtonMargin;
        public Thickness EnterJamButtonMargin
        {
            get { return _enterJamButtonMargin; }
            set { Set(() => EnterJamButtonMargin, ref _enterJamButtonMargin, value); }
        }

        /// <summary>
        /// Matches a single tab, newline or carriage return; used to strip these from the title and
        /// subtitle.
        /// </summary>
        private const string ReplaceRegex = @"\t|\n|\r";

        private JamRoomStatus _roomStatus;

        public JamRoomStatus RoomStatus
        {
            get { return _roomStatus; }

            set
            {
                // Work runs only on a real change, so the 200 ms ticks that compute the same
                // status do not rebuild the image or the texts each time.
                if (_roomStatus != value)
                {
                    _roomStatus = value;
                    switch (value)
                    {
                        case JamRoomStatus.UnOpen:
                            _imageSourcePath = ImagePathPerfix + "jam.start.png";
                            // Reads _startTime, which OnJamDetailComplete must set first; a start
                            // at 9:07 gives hour text "09:07", and month and day are padded to two
                            // digits the same way.
                            JamStartInDayText = string.Format("{0:00}月{1:00}日", _startTime.Month,
                                _startTime.Day);
                            JamStartInHourText = string.Format("{0:00}:{1:00}", _startTime.Hour,
                                _startTime.Minute);
                            break;

                        case JamRoomStatus.Opened:
                            _imageSourcePath = ImagePathPerfix + "jam.countdown.png";
                            break;

                        case JamRoomStatus.Start:
                            _imageSourcePath = ImagePathPerfix + "jam.countdown.png";
                            JamCountDownText = "00:00";
                            break;

                        case JamRoomStatus.Continue:
                            _imageSourcePath = ImagePathPerfix + "jam.continue.png";
                            // From this state onward the countdown is no longer needed, so the
                            // tick timer is stopped.
                            StopTimer();
                            break;

                        case JamRoomStatus.Closed:
                            _imageSourcePath = ImagePathPerfix + "jam.close.png";
                            StopTimer();
                            break;

                        case JamRoomStatus.Grading:
                            _imageSourcePath = ImagePathPerfix + "jam.grading.png";
                            StopTimer();
                            break;

                        case JamRoomStatus.Graded:
                            _imageSourcePath = ImagePathPerfix + "jam.finished.png";
                            StopTimer();
                            break;
                    }

                    // The start-time block shows only before the session opens; the countdown
                    // shows only while Opened or Start.
                    JamStartTimeVisibility = _roomStatus == JamRoomStatus.UnOpen
                        ? Visibility.Visible
                        : Visibility.Hidden;
                    JamCountDownVisibility = _roomStatus == JamRoomStatus.Opened ||
                                             _roomStatus == JamRoomStatus.Start
                        ? Visibility.Visible
                        : Visibility.Hidden;

                    // Runs after _roomStatus is assigned because the method switches on the field.
                    SetDetailPageTitleAndButtonContent();
                    var uri = new Uri(_imageSourcePath, UriKind.RelativeOrAbsolute);
                    ImageSource = new BitmapImage(uri);
                    // Raised by hand because this setter assigns the field directly instead of
                    // going through Set.
                    RaisePropertyChanged("RoomStatus");
                }
            }
        }
        #endregion

        /// <summary>
        /// Fills the title, subtitle and button from _roomStatus. In Continue, Closed, Grading and
        /// Graded the title comes from JamDetail, so JamDetail must not be null there. UnOpen,
        /// Closed and Grading leave EnterJamButtonEnabled unchanged, and Closed and Grading also
        /// leave the margin as it was.
        /// </summary>
        private void SetDetailPageTitleAndButtonContent()
        {
            switch (_roomStatus)
            {
                case JamRoomStatus.UnOpen:
                    TitleText = "考试开始时间";
                    SubTitleText = string.Empty;
                    EnterJamButtonContent = string.Empty;
                    EnterJamButtonMargin = new Thickness(0, 25, 0, 0);
                    break;

                case JamRoomStatus.Opened:
                case JamRoomStatus.Start:
                    TitleText = "距离考试还有";
                    SubTitleText = string.Empty;
                    EnterJamButtonContent = "开始考试";
                    // The button shows in both states but becomes clickable only once the status
                    // is Start.
                    EnterJamButtonEnabled = _roomStatus == JamRoomStatus.Start;
                    EnterJamButtonMargin = new Thickness(0, 25, 0, 0);
                    break;

                case JamRoomStatus.Continue:
                    TitleText = JamDetail.Title;
                    SubTitleText = JamDetail.SubTitle;
                    EnterJamButtonContent = "继续考试";
                    EnterJamButtonEnabled = true;
                    EnterJamButtonMargin = new Thickness(0, 5, 0, 0);
                    break;

                case JamRoomStatus.Closed:
                case JamRoomStatus.Grading:
                    TitleText = JamDetail.Title;
                    SubTitleText = JamDetail.SubTitle;
                    EnterJamButtonContent = string.Empty;
                    break;

                case JamRoomStatus.Graded:
                    TitleText = JamDetail.Title;
                    SubTitleText = JamDetail.SubTitle;
                    EnterJamButtonContent = "查看试卷";
                    EnterJamButtonEnabled = true;
                    EnterJamButtonMargin = new Thickness(0, 5, 0, 0);
                    break;
            }
        }
        public EpisodeListItem ListItem { get; set; }

        public ObservableCollection<Instruction> DisplayLabels { get; } = new ObservableCollection<Instruction>();

        private LessonJamDetailApi _jamDetailApi;
        private DispatcherTimer JamStartTimer { get; set; }

        public bool IsCheckJamDetail { get; set; }

        public Action<RewardTipVo> ShowRewardDialog { get; set; }

        #region constructor
        /// <summary>
        /// Used by the IoC container; it takes the detail straight from the service and never calls
        /// Init, so no request or timer exists on this path.
        /// </summary>
        [PreferredConstructor]
        [Obsolete("design only", true)]
        public JamDetailPageViewModel(IJamDetailService jamDetailService)
        {
            _jamDetail = jamDetailService.JamDetail;
            RefreshStatus();
            SafelySetDisplayLabels();
            RaisePropertyChanged("DisplayLabels");
        }

        public JamDetailPageViewModel(EpisodeListItem item, IMessageBoxService messageBoxService,
            INavigationService navigationService)
        {
            _messageBoxService = messageBoxService;
            _navigationService = navigationService;
            ListItem = item;
            Init();
        }

        /// <summary>
        /// Builds a minimal EpisodeListItem from the agenda item and lesson, with only the ids and
        /// fields that Init and the reward request read.
        /// </summary>
        public JamDetailPageViewModel(LessonHomePageAgendaItem item, LessonDetailVo lesson,
            IMessageBoxService messageBoxService, INavigationService navigationService)
        {
            _messageBoxService = messageBoxService;
            _navigationService = navigationService;
            ListItem = new EpisodeListItem
            {
                Lesson = new LessonVo
                {
                    WithMentor = lesson.WithMentor,
                    Id = lesson.Id,
                    Category = lesson.LessonCategory,
                    Name = lesson.Name,
                    Team = lesson.Team
                },
                StudentAgendaItem = new StudentAgendaItemVo
                {
                    Id = item.BasicAgenda.Id,
                    Name = item.BasicAgenda.Title
                }
            };
            Init();
        }

        private void Init()
        {
            // The request is keyed by the agenda item id and the lesson id; its results come back
            // through the two handlers below.
            _jamDetailApi = new LessonJamDetailApi(ListItem.StudentAgendaItem.Id, ListItem.Lesson.Id)
            {
                CompleteHandler = OnJamDetailComplete,
                ErrorHandler = OnJamDetailError
            };
            AddToCleanupList(_jamDetailApi);

            // Created already enabled, so ticks begin at once; UpdateJamStartTime returns early
            // until JamDetail is set.
            JamStartTimer = new DispatcherTimer
            {
                Interval = new TimeSpan(0, 0, 0, 0, 200),
                IsEnabled = true
            };
            JamStartTimer.Tick += UpdateJamStartTime;
        }
        #endregion

        public void StartRequestJamDetail()
        {
            // Disabled while the request is in flight; both the complete and the error handler
            // enable it again.
            EnterJamButtonEnabled = false;
            _jamDetailApi.StartRequest();

        }

        public void StartRequestReward()
        {
            var api = new JamRewardApi(ListItem.StudentAgendaItem.Id);
            api.CompleteHandler = delegate (RewardTipsVo res)
            {
                // Shows the dialog only when a first tip exists and its Read flag is false; an
                // empty list gives null, which is not equal to false.
                if (res.RewardTips.FirstOrDefault()?.Read == false)
                {
                   ShowRewardDialog(res.RewardTips.First());
                }
            };
            AddToCleanupList(api);
            api.StartRequest();
        }

        private void OnJamDetailError(ApiErrorMessage message)
        {
            // A null error message only re-enables the button; a non-null one is sent to
            // JamDetailPage recipients.
            EnterJamButtonEnabled = true;
            if (message != null)
                Messenger.Default.Send<HttpMessage, JamDetailPage>(message);
        }

        private void OnJamDetailComplete(LessonJamDetailVo jamDetail)
        {
            EnterJamButtonEnabled = true;
            JamDetail = jamDetail;
            var detailVo = JamDetail;
            // A submitted and graded session leaves the page at once, with no timer start and no
            // reward request.
            if (detailVo.Submitted && detailVo.Status == JamStatus.Graded)
            {
                UIHelper.RunInUIThread(delegate
                {
                    _navigationService.GoBack();
                });
                return;
            }
            _startTime = JamDetail.StartTime;
            DateTime endTime = JamDetail.EndTime;
            // The value is converted to int before dividing, so 900000 ms gives 15 minutes; the
            // count is used only in the entry-closed message.
            int totalMinutes = (int)jamDetail.CloseMsAfterStart / 1000 / 60;
            // Stripped before any status change, because SetDetailPageTitleAndButtonContent copies
            // Title and SubTitle into the page texts.
            JamDetail.SubTitle = Regex.Replace(JamDetail.SubTitle, ReplaceRegex, string.Empty);
            JamDetail.Title = Regex.Replace(JamDetail.Title, ReplaceRegex, string.Empty);

            UIHelper.RunInUIThread(SafelySetDisplayLabels);

            // Checked once per request, since the flag is cleared here; each branch that shows a
            // message or navigates returns before the timer and the reward request start.
            if (IsCheckJamDetail)
            {
                IsCheckJamDetail = false;
                // The server reports Opened while the local clock already says Start, so entry is
                // refused with a message that quotes totalMinutes.
                if (jamDetail.Status == JamStatus.Opened && RoomStatus == JamRoomStatus.Start)
                {
                    _messageBoxService.ShowMessageBox(
                        string.Format("考试开始{0}分钟后禁止入场",
                            totalMinutes),
                        "",
                        "",
                        "", null, null,
                       TutorMessageBoxType.None,
                       TutorMessageBoxPriority.High);
                    return;
                }
                if (RoomStatus == JamRoomStatus.Continue && TimeManager.Now > endTime)
                {
                    _messageBoxService.ShowMessageBox(
                        "考试已经结束",
                        "",
                        "",
                        "", null, null,
                        TutorMessageBoxType.None,
                        TutorMessageBoxPriority.High);
                    return;
                }
                // Goes to the quiz for a Ready session, for one begun but not yet submitted, or
                // for a graded one the student never took part in.
                if (
                    JamDetail.Status == JamStatus.Ready ||
                    (JamDetail.Participated && !JamDetail.Submitted) ||
                    (JamDetail.Status == JamStatus.Graded && !JamDetail.Participated)
                    )
                {
                    UIHelper.RunInUIThread(() =>
                    {
                        _navigationService.Navigate(null, typeof(QuizPage));
                    });
                    return;
                }
            }

            // Reached when no check was pending or no check branch applied.
            JamStartTimer.Start();
            StartRequestReward();
        }

        /// <summary>
        /// Rebuilds the collection in place so bindings keep the same ObservableCollection; this
        /// needs a non-null JamDetail.
        /// </summary>
        public void SafelySetDisplayLabels()
        {
            DisplayLabels.Clear();
            foreach (var instruction in JamDetail.Instructions)
            {
                DisplayLabels.Add(instruction);
            }
        }

        /// <summary>
        /// Runs one tick's logic right away instead of waiting for the timer.
        /// </summary>
        public void RefreshStatus()
        {
            UpdateJamStartTime(null, null);
        }

        private DateTime _startTime;

        private readonly IMessageBoxService _messageBoxService;
        private readonly INavigationService _navigationService;

        /// <summary>
        /// Maps the clock to a status in three ranges: before start, between start and end, and
        /// after end. When start and end times both lie ahead, the time to end is not checked.
        /// </summary>
        private void UpdateJamStartTime(object sender, EventArgs e)
        {
            if (JamDetail == null)
                return;
            DateTime now = TimeManager.Now;
            // Positive while the session is still ahead; negative once it has begun.
            TimeSpan jamStart = _startTime - now;
            TimeSpan nowLeft = JamDetail.EndTime - now;
            //开始前
            if (jamStart.TotalMilliseconds >= 0)
            {
                //开考10分钟之前
                if (jamStart.TotalMilliseconds >= 10*60*1000)
                {
                    RoomStatus = JamRoomStatus.UnOpen;
                }
                //正好开始
                else if (Math.Abs(jamStart.TotalMilliseconds) < double.Epsilon)
                {
                    RoomStatus = JamRoomStatus.Start;
                }
                else
                {
                    RoomStatus = JamRoomStatus.Opened;
                    // With 5 min 30 s left, TotalMinutes is 5.5, which becomes 5, and Seconds is
                    // 30, so the text is "05:30".
                    JamCountDownText = string.Format("{0:00}:{1:00}", (int)jamStart.TotalMinutes, jamStart.Seconds);
                }
            }
            //开始后
            else if (jamStart.TotalMilliseconds < 0 && nowLeft.TotalMilliseconds >= 0)
            {
                var detailVo = JamDetail;
                // Closed is set first once the entry window has passed; the chain below still runs
                // and can replace it.
                if (-jamStart.TotalMilliseconds >= JamDetail.CloseMsAfterStart)
                {
                    RoomStatus = JamRoomStatus.Closed;
                }
                //并且已经答题
                if (detailVo.Participated && !detailVo.Submitted)
                {
                    RoomStatus = JamRoomStatus.Continue;
                }
                //已交卷
                else if (detailVo.Submitted)
                {
                    RoomStatus = JamRoomStatus.Grading;
                }
                //已关闭考试
                else if (detailVo.Status == JamStatus.Opened)
                {
                    RoomStatus = JamRoomStatus.Closed;
                }
                else if (-jamStart.TotalMilliseconds < JamDetail.CloseMsAfterStart)
                {
                    RoomStatus = JamRoomStatus.Start;
                }
            }
            //考过了
            else if (jamStart.TotalMilliseconds < 0 && nowLeft.TotalMilliseconds < 0)
            {
                var detailVo = JamDetail;
                // After the end time only the server's Grading and Graded statuses change the room
                // status; any other status keeps the previous one.
                switch (detailVo?.Status)
                {
                    case JamStatus.Grading:
                        // A student who did not take part sees Closed instead of Grading.
                        RoomStatus = detailVo.Participated ? JamRoomStatus.Grading : JamRoomStatus.Closed;
                        break;

                    case JamStatus.Graded:
                        RoomStatus = JamRoomStatus.Graded;
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the page to an empty state and builds a new request and timer. The old timer is
        /// stopped and unhooked first, so its ticks no longer reach this instance.
        /// </summary>
        public void Reinit()
        {
            JamDetail = null;
            TitleText = string.Empty;
            SubTitleText = string.Empty;
            ImageSource = null;
            EnterJamButtonContent = string.Empty;
            EnterJamButtonEnabled = false;
            JamStartTimeVisibility = Visibility.Hidden;
            JamCountDownVisibility = Visibility.Hidden;
            DisplayLabels.Clear();
            // Assigned to the field, not the property, so the setter's work is skipped; the next
            // status computed then counts as a change.
            _roomStatus = JamRoomStatus.NotSet;
            StopTimer();
            if (JamStartTimer != null)
                JamStartTimer.Tick -= UpdateJamStartTime;
            Init();
        }

        /// <summary>
        /// Stops and drops the timer before the base cleanup. It assumes Init ran, since
        /// JamStartTimer is used without a null check.
        /// </summary>
        public override void Cleanup()
        {
            StopTimer();
            JamStartTimer.Tick -= UpdateJamStartTime;
            JamStartTimer = null;
            base.Cleanup();
        }

        private void StopTimer()
        {
            // Null-conditional because the timer is null after Cleanup and is never created by the
            // design-only constructor.
            JamStartTimer?.Stop();
        }
    }
}
