/*
 * Holds the state of a student's continuous-quiz summary: per-question results, the correct count
 * and rate, and a ranking list. InitUnifiedQuizStatistics fills all of it from a report and starts
 * a ThrottleTimer when the summary is shown. That timer is built with the parameterless UpdateRank
 * as its work, and the request's callback rebuilds Rank for the current QuizId. Collection changes
 * go through UIHelper.RunInUIThread, while scalar properties are set directly. JumpToPage passes a
 * page id on to ShowPageAction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight.Command;
using Tutor.Foundation.Const;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto.Extension;
using Tutor.Foundation.Service;
using Tutor.Foundation.Util;
using Tutor.Foundation.Util.Extension;
using Tutor.Logic.API;
using Tutor.Logic.Message;
using Tutor.Logic.Model;
using Tutor.Logic.ViewModel;
using Tutor.Student.MVVM.Interface;

namespace Tutor.Student.MVVM.Control
{
    public class LiveQuizStatisticsViewModel : TutorViewModelBase
    {
        private ContinuousQuizType _quizType;
        private readonly IEpisodeService _episodeService;
        private readonly ITeamService _teamService;
        private readonly IKeynoteAware _keynoteAware;
        /// <summary>
        /// Started by ShowStatistics and InitUnifiedQuizStatistics and stopped by
        /// HideQuizStatistics and CleanUp. It is sent FinishWork whenever a rank request ends.
        /// </summary>
        private readonly ThrottleTimer _throttleTimer;
        private RelayCommand<int> _jumpToPage;
        private List<int> _pages;
        private bool _showContinuousQuizStatistics;
        private string _rankTitle;
        private string _quizTypeTitle;
        private int _allCount;
        private int _correctRate;
        private int _correctCount;

        /// <summary>
        /// Rank responses that carry any other quiz id are dropped.
        /// </summary>
        public long QuizId { get; private set; }

        public Action<int> ShowPageAction { get; set; }

        public ObservableCollection<MyAnswer> Answers { get; set; } =
            new ObservableCollection<MyAnswer>();

        public ObservableCollection<RankStatisticInfo> Rank { get; set; } =
            new ObservableCollection<RankStatisticInfo>();

        public LiveQuizStatisticsViewModel(IEpisodeService episodeService, ITeamService teamService, IKeynoteAware keynoteAware)
        {
            _episodeService = episodeService;
            _teamService = teamService;
            _keynoteAware = keynoteAware;
            // The command does nothing while ShowPageAction is unset.
            JumpToPage = new RelayCommand<int>(pageId => { ShowPageAction?.Invoke(pageId); });
            Pages = _keynoteAware.CurrentContinousQuizPageIds;
            _throttleTimer = new ThrottleTimer(1000, UpdateRank);
        }
        
        public void UpdatePages()
        {
            Pages = _keynoteAware.CurrentContinousQuizPageIds;
        }
        
        public RelayCommand<int> JumpToPage
        {
            get => _jumpToPage;
            set => Set(ref _jumpToPage, value);
        }

        public List<int> Pages
        {
            get => _pages;
            set => Set(ref _pages, value);
        }

        public bool ShowContinuousQuizStatistics
        {
            get => _showContinuousQuizStatistics;
            set => Set(ref _showContinuousQuizStatistics, value);
        }

        public string RankTitle
        {
            get => _rankTitle;
            set => Set(ref _rankTitle, value);
        }

        public string QuizTypeTitle
        {
            get => _quizTypeTitle;
            set => Set(ref _quizTypeTitle, value);
        }

        public int AllCount
        {
            get => _allCount;
            set => Set(ref _allCount, value);
        }

        public int CorrectRate
        {
            get => _correctRate;
            set => Set(ref _correctRate, value);
        }

        public int CorrectCount
        {
            get => _correctCount;
            set => Set(ref _correctCount, value);
        }

        public void CleanUp()
        {
            _throttleTimer.StopTimer();
        }

        public void HideQuizStatistics()
        {
            _throttleTimer.StopTimer();
            ShowContinuousQuizStatistics = false;
        }

        public void ShowStatistics()
        {
            _throttleTimer.StartTimer();
            ShowContinuousQuizStatistics = true;
        }

        /// <summary>
        /// Pages is refreshed first, so question-to-page jumps match the current quiz. A null
        /// report leaves the previous answers and ranking in place, and the timer starts only when
        /// the summary is visible.
        /// </summary>
        public void InitUnifiedQuizStatistics(CorrectCountRankStudentReportVo report, long liveQuizId, ContinuousQuizType type, bool show)
        {
            UpdatePages();
            ShowContinuousQuizStatistics = show;
            QuizId = liveQuizId;
            _quizType = type;
            if (report != null)
            {
                UpdateUnifiedReport(report);
            }
            if (show)
            {
                _throttleTimer.StartTimer();
            }
        }

        /// <summary>
        /// Hands the request to _throttleTimer instead of calling UpdateRank directly.
        /// </summary>
        public void NeedUpdateRank()
        {
            _throttleTimer.NeedDoWork();
        }

        public void UpdateRank()
        {
            // The team id falls back to 0 when there is no team service or no team. FinishWork
            // runs on both the completion and the error path, so the timer hears about the end of
            // every request.
            var rankApi = new GetCorrectCountRankApi(
                _episodeService.EpisodeDetail.Id,
                QuizId,
                _teamService?.Team?.TeamId ?? 0)
            {
                CompleteHandler = UpdateRank,
                ErrorHandler = (ApiErrorMessage _) => { _throttleTimer.FinishWork(); }
            };
            AddToCleanupList(rankApi);
            rankApi.StartRequest();
        }

        private void UpdateRank(CorrectCountRankVo rank)
        {
            _throttleTimer.FinishWork();
            // A response for an earlier quiz is ignored, but only after FinishWork has already
            // released the timer.
            if (rank.Quiz.Id != QuizId)
            {
                return;
            }

            UIHelper.RunInUIThread(() => { Rank.Clear(); });

            rank.Rank.ForEach(item =>
            {
                UIHelper.RunInUIThread(() =>
                {
                    // The cap is checked inside each dispatched action, so it counts whatever
                    // entries exist when that action runs, which limits the list to ten entries
                    // from rank.Rank after the clear.
                    if (Rank.Count >= 10)
                    {
                        return;
                    }

                    // Ordinal starts at 0, so Ordinal 0 is shown as rank 1.
                    Rank.Add(new RankStatisticInfo()
                    {
                        RankIndex = item.Ordinal + 1,
                        NickName = item.Nickname.FormatUserName(item.StudentId.ToString()),
                        IsStudentSelf = item.StudentId == rank.MyRank.StudentId,
                        CorrectCount = item.CorrectCount
                    });
                });
            });

            // If the student is not among the returned entries, their own row is added at the end.
            // For example, with MyRank.Ordinal 14, a row with RankIndex 15 follows the others.
            if (
                !rank.Rank.Exists(item => item.StudentId == rank.MyRank.StudentId))
            {
                UIHelper.RunInUIThread(() =>
                {
                    Rank.Add(new RankStatisticInfo()
                    {
                        RankIndex = rank.MyRank.Ordinal + 1,
                        NickName = rank.MyRank.Nickname.FormatUserName(rank.MyRank.StudentId.ToString()),
                        IsStudentSelf = true,
                        CorrectCount = rank.MyRank.CorrectCount
                    });
                });
            }
        }

        private void UpdateUnifiedReport(CorrectCountRankStudentReportVo report)
        {
            // CorrectRate comes from the report's ratio, not from the answers counted below.
            AllCount = report.QuizAnswerResult.Result.Count;
            CorrectRate = report.CorrectRatio.ToPercentage();
            UIHelper.RunInUIThread(() =>
            {
                Answers.Clear();
                Rank.Clear();
            });
            var answerIndex = 0;
            CorrectCount = 0;
            // Answers are listed by ascending PageId. CorrectCount is updated right away, but
            // QuestionNo is assigned inside each dispatched action, numbering from 1 in the order
            // those actions run.
            foreach (var answer in report.QuizAnswerResult.Result.Values.OrderBy(answer => answer.PageId))
            {
                if (answer.Correct)
                {
                    CorrectCount++;
                }
                UIHelper.RunInUIThread(() =>
                {
                    Answers.Add(new MyAnswer()
                    {
                        QuestionNo = ++answerIndex,
                        CurrentPoint = answer.Correct ? 1 : 0,
                        TotalPoint = 1
                    });
                });
            }

            // Only PostClass gets the post-class title; every other type falls back to the
            // pre-class title.
            switch (_quizType)
            {
                case ContinuousQuizType.PostClass:
                    QuizTypeTitle = "出门测小结";
                    break;
                default:
                    QuizTypeTitle = "进门测小结";
                    break;
            }

            RankTitle = "答对题目排行榜";
            // The ranking embedded in the report is shown at once, without a separate request.
            UpdateRank(report.Rank);
        }
    }

    /// <summary>
    /// One row of per-question results: each question is worth 1 point and scores 1 or 0. The
    /// view's click handler also uses QuestionNo to index Pages.
    /// </summary>
    public class MyAnswer
    {
        public int QuestionNo { get; set; }
        public double CurrentPoint { get; set; }
        public double TotalPoint { get; set; }
    }
}
