/*
 * Loads one lesson's homework report from the server and exposes it as bindable properties and
 * lists for the report page. RequestHomeworkReport starts a HomeworkReportApi. On success
 * OnApiRequestComplete stores the report, starts a reward request whose result goes to
 * ShowRewardDialog, and maps the report into the properties on the UI thread. On failure the error
 * is sent over the messenger to the LessonHomeworkReportPage. The design-time constructor takes a
 * finished report from IHomeworkReportService and maps it at once.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Json;
using Tutor.Foundation.Service;
using Tutor.Logic.API;
using Tutor.Logic.Message;
using Tutor.Student.MVVM.View;
using Tutor.Logic.ViewModel;

namespace Tutor.Student.MVVM.ViewModel
{
    public sealed class LessonHomeworkReportPageViewModel : TutorViewModelBase, IDisposable
    {
        /// <summary>
        /// Set only by the runtime constructor, so it is null in a design instance and again after
        /// Dispose.
        /// </summary>
        private HomeworkReportApi _homeworkReportApi;
        private int _homeworkId;
        private int _episodeId;
        private int _lessonId;
        /// <summary>
        /// Latest report received; OnHomeworkReportChange reads everything from it.
        /// </summary>
        private HomeworkReportVo _homeworkReport;
        /// <summary>
        /// Called with no null check once the reward reply arrives, so the page must set it before
        /// the report request completes.
        /// </summary>
        public Action<RewardTipsVo> ShowRewardDialog { get; set; }

        private bool _graded;
        private bool _gradedByTeacher;
        private string _episodeName;
        private string _submittedTime;
        private int _correctRatio;
        private int _elapsedTime;
        private float _difficulty;
        private string _mentorNickname;
        private string _mentorType;
        private HomeworkRank _myRank;

        /// <summary>
        /// Copied from Homework.AnalysisUrl at the end of each mapping.
        /// </summary>
        public string AnalysisUrlPrefix { get; private set; }

        public bool Graded
        {
            get { return _graded; }
            set { Set(() => Graded, ref _graded, value); }
        }

        public bool GradedByTeacher
        {
            get { return _gradedByTeacher; }
            set { Set(() => GradedByTeacher, ref _gradedByTeacher, value); }
        }

        public string EpisodeName
        {
            get { return _episodeName; }
            set { Set(() => EpisodeName, ref _episodeName, value); }
        }

        public string SubmittedTime
        {
            get { return _submittedTime; }
            set { Set(() => SubmittedTime, ref _submittedTime, value); }
        }

        public int CorrectRatio
        {
            get { return _correctRatio; }
            set { Set(() => CorrectRatio, ref _correctRatio, value); }
        }

        public int ElapsedTime
        {
            get { return _elapsedTime; }
            set { Set(() => ElapsedTime, ref _elapsedTime, value); }
        }

        public float Difficulty
        {
            get { return _difficulty; }
            set { Set(() => Difficulty, ref _difficulty, value); }
        }

        public string MentorNickname
        {
            get { return _mentorNickname; }
            set { Set(() => MentorNickname, ref _mentorNickname, value); }
        }

        public string MentorType
        {
            get { return _mentorType; }
            set { Set(() => MentorType, ref _mentorType, value); }
        }

        public HomeworkRank MyRank
        {
            get { return _myRank; }
            set { Set(() => MyRank, ref _myRank, value);}
        }

        public ObservableCollection<HomeworkAnswerReport> Answers { get; private set; }
            = new ObservableCollection<HomeworkAnswerReport>();

        public ObservableCollection<HomeworkRank> TopRanks { get; private set; }
            = new ObservableCollection<HomeworkRank>();

        /// <summary>
        /// SimpleIoc picks this constructor through PreferredConstructor, while the Obsolete error
        /// keeps compiled code from calling it.
        /// </summary>
        [GalaSoft.MvvmLight.Ioc.PreferredConstructor]
        [Obsolete("design only", true)]
        public LessonHomeworkReportPageViewModel(IHomeworkReportService homeworkReportService)
        {
            _homeworkReport = homeworkReportService.HomeworkReport;
            OnHomeworkReportChange();
        }
        
        /// <summary>
        /// Only builds the report api from the three ids; nothing is fetched until
        /// RequestHomeworkReport.
        /// </summary>
        public LessonHomeworkReportPageViewModel(int homeworkId, int episodeId, int lessonId)
        {
            _homeworkId = homeworkId;
            _episodeId = episodeId;
            _lessonId = lessonId;
            _homeworkReportApi = new HomeworkReportApi(_homeworkId, _episodeId, _lessonId);
            AddToCleanupList(_homeworkReportApi);
        }
        
        /// <summary>
        /// 从服务器获取作业报告数据
        /// </summary>
        public void RequestHomeworkReport()
        {
            // Handlers are attached before StartRequest so that no reply can arrive unhandled.
            _homeworkReportApi.CompleteHandler = OnApiRequestComplete;
            _homeworkReportApi.ErrorHandler = OnApiRequestError;
            _homeworkReportApi.StartRequest();
        }

        /// <summary>
        /// 获取奖励信息
        /// </summary>
        public void StartRequestReward()
        {
            // Runs only after a report has loaded; note the ids go episode first, homework second,
            // the reverse of HomeworkReportApi.
            var api = new HomeworkRewardApi(_episodeId, _homeworkId);
            api.CompleteHandler = delegate(RewardTipsVo res)
            {
                ShowRewardDialog(res);
            };
            // Each call makes a new api, and that api is handed to AddToCleanupList instead of
            // Dispose.
            AddToCleanupList(api);
            api.StartRequest();
        }

        /// <summary>
        /// API请求完成回调函数
        /// </summary>
        /// <param name="report"></param>
        public void OnApiRequestComplete(HomeworkReportVo report)
        {
            // Stored before the UI-thread work so the mapping reads this report; the reward
            // request starts before the page is updated.
            _homeworkReport = report;
            StartRequestReward(); // 作业报告内容加载成功后获取奖励信息
            // The property setters raise change notices for bindings and the two collections are
            // bound, so the mapping runs on the UI thread.
            UIHelper.RunInUIThread(() =>
            {
                OnHomeworkReportChange();
            });
        }

        /// <summary>
        /// API请求错误回调函数
        /// </summary>
        /// <param name="message"></param>
        public void OnApiRequestError(ApiErrorMessage message)
        {
            // The second type argument limits delivery to recipients of type
            // LessonHomeworkReportPage.
            Messenger.Default.Send<HttpMessage, LessonHomeworkReportPage>(message);
        }

        /// <summary>
        /// 清理界面资源
        /// </summary>
        public void Dispose()
        {
            // Releases the report api only; reward apis were left to the cleanup list.
            _homeworkReportApi.Dispose();
            _homeworkReportApi = null;
        }

        private void OnHomeworkReportChange()
        {
            // Teacher grading counts as graded on its own.
            GradedByTeacher = _homeworkReport.Homework.Status == HomeworkStatus.GradingEnded;
            // A child-ended homework counts as graded only with no subjective question: for
            // example ChildEnded with a subjective question gives Graded false until grading ends.
            Graded =
                GradedByTeacher || (_homeworkReport.Homework.Status == HomeworkStatus.ChildEnded && !_homeworkReport.ExerciseReport.WithSubjectiveQuestion);
            EpisodeName = _homeworkReport.EpisodeName;
            // Null when the report has no MyRank; otherwise year, month, day, hours and minutes
            // under the zh-cn culture.
            SubmittedTime = _homeworkReport.MyRank?.SubmittedTime.ToString("yyyy年MM月dd日 HH:mm", new CultureInfo("zh-cn"));
            ElapsedTime = _homeworkReport.ExerciseReport.ElapsedTime;
            Difficulty = _homeworkReport.ExerciseReport.Difficulty;
            MentorNickname = _homeworkReport.MentorNickname;
            MentorType = _homeworkReport.MentorType;
            // Values below 99 round up and the rest round down: 0.3 gives 1, 98.2 gives 99, 99.6
            // gives 99, so only a full 100 shows as 100.
            float serverData = _homeworkReport.ExerciseReport.CorrectRatio;
            if (serverData < 99)
            {
                CorrectRatio = (int) Math.Ceiling(serverData);
            }
            else
            {
                CorrectRatio = (int) Math.Floor(serverData);
            }
            MyRank = _homeworkReport.MyRank;
            // Cleared and refilled so that a second report replaces the first rather than adding
            // to it.
            Answers.Clear();
            foreach (HomeworkAnswerReport answerReport in _homeworkReport.ExerciseReport.Answers)
            {
                Answers.Add(answerReport);
            }
            TopRanks.Clear();
            foreach (HomeworkRank homeworkRank in _homeworkReport.TopRanks)
            {
                TopRanks.Add(homeworkRank);
            }
            AnalysisUrlPrefix = _homeworkReport.Homework.AnalysisUrl;
        }
    }
}
