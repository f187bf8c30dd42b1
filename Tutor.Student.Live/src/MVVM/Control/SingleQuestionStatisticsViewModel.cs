/*
 * Backs the statistics panel for a single-question quiz, filling counts, the correct rate, the
 * student's and the correct answers, and a correct-count rank list from a report.
 * InitUnifiedQuizStatistics resets the collections, records the quiz and page, and loads the
 * report. Later rank refreshes are requested through NeedUpdateUnifiedQuizRank and pass through a
 * ThrottleTimer, which calls UpdateUnifiedQuizRank. That method fetches a fresh rank with
 * GetCorrectCountRankApi and hands it to UpdateQuizRank, the same method used for the initial
 * report. ShowStatistics, HideStatistics and CleanUp start or stop the timer alongside the
 * visibility flag.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto.Extension;
using Tutor.Foundation.Service;
using Tutor.Foundation.Util;
using Tutor.Foundation.Util.Extension;
using Tutor.Logic.API;
using Tutor.Logic.Model;
using Tutor.Logic.ViewModel;

namespace Tutor.Student.MVVM.Control
{
    public class SingleQuestionStatisticsViewModel : TutorViewModelBase
    {
        #region 属性

        /// <summary>
        /// Bound panel visibility; ShowStatistics, HideStatistics and InitUnifiedQuizStatistics
        /// change it together with starting or stopping the throttle timer.
        /// </summary>
        private bool _showSingleQuestionQuizStatistics;
        public bool ShowSingleQuestionQuizStatistics
        {
            get { return _showSingleQuestionQuizStatistics; }
            set { Set(()=> ShowSingleQuestionQuizStatistics, ref _showSingleQuestionQuizStatistics, value); }
        }

        private string _rankTitle;

        public string RankTitle
        {
            get => _rankTitle;
            set => Set(() => RankTitle, ref _rankTitle, value);
        }
        private int _allQuestionCount;
        public int AllQuestionCount
        {
            get { return _allQuestionCount; }
            set { Set(() => AllQuestionCount, ref _allQuestionCount, value); }
        }

        private int _correctCount;
        public int CorrectCount
        {
            get { return _correctCount; }
            set { Set(() => CorrectCount, ref _correctCount, value); }
        }

        /// <summary>
        /// Whole-number percentage produced by ToPercentage from the report's correct ratio.
        /// </summary>
        private int _correctRate;
        public int CorrectRate
        {
            get { return _correctRate; }
            set { Set(() => CorrectRate, ref _correctRate, value); }
        }

        private bool _isTOFQuestion;
        public bool IsTOFQuestion
        {
            get { return _isTOFQuestion; }
            set { Set(() => IsTOFQuestion, ref _isTOFQuestion, value); }
        }

        private ObservableCollection<RankStatisticInfo> _rankStatisticInfos;
        public ObservableCollection<RankStatisticInfo> RankStatisticInfos
        {
            get { return _rankStatisticInfos; }
            set { Set(() => RankStatisticInfos, ref _rankStatisticInfos, value); }
        }

        private ObservableCollection<AnswerStatisticInfo> _studentAnswers;
        public ObservableCollection<AnswerStatisticInfo> StudentAnswers
        {
            get { return _studentAnswers; }
            set { Set(() => StudentAnswers, ref _studentAnswers, value); }
        }

        private ObservableCollection<AnswerStatisticInfo> _rightAnswers;
        public ObservableCollection<AnswerStatisticInfo> RightAnswers
        {
            get { return _rightAnswers; }
            set { Set(() => RightAnswers, ref _rightAnswers, value); }
        }

        /// <summary>
        /// When true, only the blank-filling strings are filled and the option lists stay empty,
        /// because InitUnifiedQuiz returns before building them.
        /// </summary>
        private bool _isBlankFilling;

        public bool IsBlankFilling
        {
            get => _isBlankFilling;
            set => Set(() => IsBlankFilling, ref _isBlankFilling, value);
        }

        private string _blankFillingUserAnswer;

        public string BlankFillingUserAnswer
        {
            get => _blankFillingUserAnswer;
            set => Set(() => BlankFillingUserAnswer, ref _blankFillingUserAnswer, value);
        }

        private string _blankFillingCorrectAnswer;

        public string BlankFillingCorrectAnswer
        {
            get => _blankFillingCorrectAnswer;
            set => Set(() => BlankFillingCorrectAnswer, ref _blankFillingCorrectAnswer, value);
        }

        private bool _isBlankFillingCorrect;

        public bool IsBlankFillingCorrect
        {
            get => _isBlankFillingCorrect;
            set => Set(() => IsBlankFillingCorrect, ref _isBlankFillingCorrect, value);
        }
        #endregion

        public Action<UserSingleQuestionReportVo> CompleteHandler { get; private set; }

        private readonly IEpisodeService _episodeService;
        private readonly ITeamService _teamService;

        /// <summary>
        /// Index into the report's QuizAnswerResult.Result that picks which question's answers are
        /// shown; it must be a valid index for that list.
        /// </summary>
        private int _pageId = 0;

        /// <summary>
        /// Current quiz; UpdateQuizRank ignores rank responses that carry any other quiz id.
        /// </summary>
        public long QuizId { get; set; }

        /// <summary>
        /// Built in the constructor with 1000 and UpdateUnifiedQuizRank as its callback; this class
        /// drives it only through StartTimer, StopTimer, NeedDoWork and FinishWork.
        /// </summary>
        private readonly ThrottleTimer _throttleTimer;

        public SingleQuestionStatisticsViewModel(IEpisodeService episodeService, ITeamService teamService)
        {
            _episodeService = episodeService;
            _teamService = teamService;
            RankTitle = "答对题目排行榜";
            StudentAnswers = new ObservableCollection<AnswerStatisticInfo>();
            RightAnswers = new ObservableCollection<AnswerStatisticInfo>();
            RankStatisticInfos = new ObservableCollection<RankStatisticInfo>();
            _throttleTimer = new ThrottleTimer(1000, UpdateUnifiedQuizRank);
        }

        public void CleanUp()
        {
            _throttleTimer.StopTimer();
        }

        public void ShowStatistics()
        {
            _throttleTimer.StartTimer();
            ShowSingleQuestionQuizStatistics = true;
        }

        public void HideStatistics()
        {
            _throttleTimer.StopTimer();
            ShowSingleQuestionQuizStatistics = false;
        }

        public void InitUnifiedQuizStatistics(long quizId,int pageId, CorrectCountRankStudentReportVo report,bool show)
        {
            if (show)
            {
                _throttleTimer.StartTimer();
            }

            ShowSingleQuestionQuizStatistics = show;
            // The page and quiz ids are set before InitUnifiedQuiz, because it indexes answers
            // with _pageId and UpdateQuizRank drops a rank whose quiz id differs from QuizId.
            _pageId = pageId;
            QuizId = quizId;
            StudentAnswers.Clear();
            RightAnswers.Clear();
            RankStatisticInfos.Clear();
            InitUnifiedQuiz(report);
        }

        /// <summary>
        /// Only flags that a refresh is wanted; the request itself is started through the throttle
        /// timer.
        /// </summary>
        public void NeedUpdateUnifiedQuizRank()
        {
            _throttleTimer.NeedDoWork();
        }

        private void UpdateUnifiedQuizRank()
        {
            var episode = _episodeService.EpisodeDetail.Id;
            long quizId = QuizId;
            // The team id falls back to 0 when there is no team service or no team.
            var api = new GetCorrectCountRankApi(episode, quizId, _teamService?.Team?.TeamId ?? 0)
            {
                CompleteHandler = rankList =>
                {
                    UpdateQuizRank(rankList);
                },
                ErrorHandler = m =>
                {
                    // The error path calls FinishWork just as the success path does inside
                    // UpdateQuizRank, so the timer is told the request ended either way.
                    _throttleTimer.FinishWork();
                }
            };
            AddToCleanupList(api);
            api.StartRequest();
        }

        private void UpdateQuizRank(CorrectCountRankVo rank)
        {
            // FinishWork runs before the quiz id check, so a response for an old quiz still ends
            // the pending work.
            _throttleTimer.FinishWork();
            // A response for another quiz, such as one arriving after InitUnifiedQuizStatistics
            // switched QuizId, is discarded.
            if (rank.Quiz.Id != QuizId)
            {
                return;
            }
            UIHelper.RunInUIThread(() => { RankStatisticInfos.Clear(); });
            rank.Rank.ForEach(item =>
                {
                    UIHelper.RunInUIThread(() =>
                    {
                        // Caps the list at 10 rank entries; the count is checked inside the UI
                        // action, when each add actually runs.
                        if (RankStatisticInfos.Count >= 10)
                        {
                            return;
                        }
                        // Ordinal is zero-based, so ordinal 0 is shown as rank 1; the row is
                        // flagged as the student's own when its id matches MyRank.
                        RankStatisticInfos.Add(new RankStatisticInfo
                        {
                            RankIndex = item.Ordinal + 1,
                            NickName = ProtoFormatExtensions.FormatUserName(item.Nickname,item.StudentId.ToString()),
                            IsStudentSelf = item.StudentId == rank.MyRank?.StudentId,
                            CorrectCount = item.CorrectCount
                        });
                    });
                });
            // If the student is not in the returned list, their own row is appended with no cap
            // check. For example, with 10 entries shown, a student at ordinal 24 appears as an
            // 11th row with rank 25.
            if (!rank.Rank.Exists(item => item.StudentId == rank.MyRank.StudentId))
            {
                UIHelper.RunInUIThread(() =>
                {
                    RankStatisticInfos.Add(new RankStatisticInfo
                    {
                        RankIndex = rank.MyRank.Ordinal + 1,
                        NickName = ProtoFormatExtensions.FormatUserName(rank.MyRank.Nickname,rank.MyRank.StudentId.ToString()),
                        IsStudentSelf = true,
                        CorrectCount = rank.MyRank.CorrectCount
                    });
                });
            }
        }

        private void InitUnifiedQuiz(CorrectCountRankStudentReportVo report)
        {
            AllQuestionCount = report.TestedSingleQuestionQuizCount;
            // The correct count is the student's own entry in the report's rank.
            CorrectCount = report.Rank.MyRank.CorrectCount;
            CorrectRate = report.CorrectRatio.ToPercentage();
            // Fills the rank list from the report itself, so the panel shows ranks before any
            // throttled refresh.
            UpdateQuizRank(report.Rank);
            UIHelper.RunInUIThread(() =>
            {
                RightAnswers.Clear();
                StudentAnswers.Clear();
            });
            // _pageId picks the question, and its type then decides between the blank-filling text
            // and the option lists.
            var answerResult = report.QuizAnswerResult.Result[_pageId];
            var correctAnswer = answerResult.CorrectAnswer;
            var userAnswer = answerResult.UserAnswer;
            IsTOFQuestion = answerResult.QuestionType == QuestionType.TrueOrFalse;
            IsBlankFilling = answerResult.QuestionType == QuestionType.BlankFilling;
            if (IsBlankFilling)
            {
                // Only the first entry of each answer list is used, joined with slashes, so
                // accepted answers a and b give "a/b"; with no user answer, the user text is an
                // empty string.
                BlankFillingCorrectAnswer = string.Join("/", correctAnswer.CorrectAnswers[0]);
                BlankFillingUserAnswer = userAnswer.UserAnswers.Count>0 ? string.Join("/", userAnswer.UserAnswers[0]) : string.Empty;
                IsBlankFillingCorrect = answerResult.Correct;
                return;
            }
            // Each correct option index becomes a right-answer entry, formatted for the question
            // type.
            correctAnswer.CorrectOptionIndexes.ForEach(answer =>
            {
                UIHelper.RunInUIThread(() =>
                {
                    var formatAnswer = QuestionHelper.FormatAnswer(answer, answerResult.QuestionType);
                    RightAnswers.Add(new AnswerStatisticInfo
                    {
                        Answer = formatAnswer,
                        IsRightAnswer = true,
                        QuestionType = answerResult.QuestionType,
                        AnswerImageType = QuestionHelper.FormatAnswerImageType(true,formatAnswer,answerResult.QuestionType)
                    });
                });
            });
            userAnswer.ChosenOptionIndexes.ForEach(answer =>
            {
                UIHelper.RunInUIThread(() =>
                {
                    var formatAnswer = QuestionHelper.FormatAnswer(answer, answerResult.QuestionType);
                    // A chosen option is marked right when it is among the correct indexes. With
                    // correct {0, 2} and chosen {0, 1}, option 0 is right and option 1 is wrong.
                    var isRightAnswer = correctAnswer.CorrectOptionIndexes.Contains(answer);
                    StudentAnswers.Add(new AnswerStatisticInfo
                    {
                        Answer = formatAnswer,
                        IsRightAnswer = isRightAnswer,
                        QuestionType = answerResult.QuestionType,
                        AnswerImageType = QuestionHelper.FormatAnswerImageType(isRightAnswer, formatAnswer, answerResult.QuestionType)
                    });
                });
            });
        }
    }
}
