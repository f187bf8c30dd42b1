/*
 * Builds the statistics screen for one exercise question from server statistics, the student's own
 * answer and their rank. The constructor stores the question and calls InitExerciseStatistics, and
 * UpdateExerciseStatistics reruns it with that stored question. Each run clears and refills three
 * bound collections in order: per-option answer rates, at most ten rank rows, then the student's
 * picked options. Each chosen option is looked up by index in the freshly built option list.
 * StudentRank is one object kept for the view model's life and overwritten in place.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using Tutor.Foundation.json;
using Tutor.Foundation.Json;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.Model;

namespace Tutor.Student.MVVM.Control
{
    public class ExerciseStatisticsViewModel : ViewModelBase
    {
        private int _answerUserCount = 0;
        private long _elpasedTime = 0;
        private int _totalUserCount = 0;
        private ObservableCollection<RankStatisticInfo> _rankStatisticInfos = new ObservableCollection<RankStatisticInfo>(); 
        private ObservableCollection<AnswerStatisticInfo> _answerStatisticInfos = new ObservableCollection<AnswerStatisticInfo>();
        private RankStatisticInfo _studentRank = new RankStatisticInfo();
        private ObservableCollection<AnswerStatisticInfo> _rightAnswers;
        private ObservableCollection<AnswerStatisticInfo> _studentAnswers;

        /// <summary>
        /// Question is assigned before the first run so that later updates can reuse it without
        /// being passed the question again.
        /// </summary>
        public ExerciseStatisticsViewModel(QuestionVO question,
            Tutor.Foundation.Data.Engine.ExerciseStatistics statistics,
            AnswerVO userAnswer, 
            int userId,
            AnswerRankVO answerRank)
        {
            Question = question;
            InitExerciseStatistics(question, statistics, userAnswer, userId, answerRank);
        }
       

        public int AnswerUserCount
        {
            get { return _answerUserCount; }
            set
            {
                // MvvmLight's Set only assigns and raises PropertyChanged when the new value
                // differs, so repeated updates with equal counts do not refresh the view.
                Set(() => AnswerUserCount, ref _answerUserCount, value);
            }
        }

        public long ElapsedTime
        {
            get { return _elpasedTime; }
            set
            {
                Set(() => ElapsedTime, ref _elpasedTime, value);
            }
        }



        public int TotalUserCount
        {
            get { return _totalUserCount; }
            set
            {
                Set(() => TotalUserCount, ref _totalUserCount, value);
            }
        }

        public QuestionVO Question { get; set; }

        public ObservableCollection<RankStatisticInfo> RankStatisticInfos
        {
            get { return _rankStatisticInfos; }
        }

        public RankStatisticInfo StudentRank
        {
            get { return _studentRank; }
        }

        public ObservableCollection<AnswerStatisticInfo> AnswerStatisticInfos
        {
            get { return _answerStatisticInfos; }
        }

        public ObservableCollection<AnswerStatisticInfo> RightAnswers
        {
            // Created on first access, so callers never see null even before
            // InitExerciseStatistics runs.
            get { return _rightAnswers ?? (_rightAnswers = new ObservableCollection<AnswerStatisticInfo>()); }
        }

        public ObservableCollection<AnswerStatisticInfo> StudentAnswers
        {
            get { return _studentAnswers ?? (_studentAnswers = new ObservableCollection<AnswerStatisticInfo>()); }
        }
        public void InitExerciseStatistics(QuestionVO question, 
            Tutor.Foundation.Data.Engine.ExerciseStatistics statistics, 
            AnswerVO userAnswer,
            int userId, 
            AnswerRankVO answerRank)
        {
            AnswerStatisticInfos.Clear();
            
            
            // Null when the question has no accessory or the accessory has no option list.
            int? optionCount = question.Accessories.FirstOrDefault()?.Options?.Count();
            // A true/false question always gets exactly two entries, whatever its accessory holds.
            if (question.Type == (int) QuestionType.TrueOrFalse)
            {
                optionCount = 2;
            }
            // Only a warning is logged; the loop below then runs zero times because comparing an
            // int with a null int? yields false.
            if (optionCount == null)
            {
                CommonLogger.Warn(Formatter3, "", "ExerciseStatisticsViewModel", "没有选项数量");
            }

            RightAnswers.Clear();
            for (int i = 0; i < optionCount; i++)
            {
                int rate = 0;
                // Skips the division when nobody answered, leaving every rate at 0.
                if (statistics.AnswerCount != 0)
                {
                    // Options are matched to statistics by position, and integer division
                    // truncates, e.g. 7 of 30 users gives 700/30 = 23 percent.
                    rate = statistics.AnswerStatistics.ToList().ElementAt(i).UserCount*100/statistics.AnswerCount;
                }
                string answer = QuestionHelper.FormatAnswer(i, (QuestionType) question.Type);
                var s = new AnswerStatisticInfo()
                {
                    Answer = question.Type == (int) QuestionType.TrueOrFalse ? String.Empty : answer,
                    IsRightAnswer = QuestionHelper.IsRightAnswer(System.Convert.ToChar(i + 48), question.CorrectAnswer.Choice),
                    Rate = rate,
                    QuestionType = (QuestionType) question.Type,
                    AnswerImageType = AnswerImageType.Unknown
                };
                // For true/false rows the image depends on two facts: whether the option is
                // correct and whether its label is "√".
                if (s.QuestionType == QuestionType.TrueOrFalse)
                {
                    if (s.IsRightAnswer)
                    {
                        s.AnswerImageType = String.Equals(answer, "√", StringComparison.CurrentCultureIgnoreCase)
                            ? AnswerImageType.CrossRight
                            : AnswerImageType.CrossWrong;
                    }
                    else
                    {
                        s.AnswerImageType = String.Equals(answer, "√", StringComparison.CurrentCultureIgnoreCase)
                            ? AnswerImageType.CheckRight
                            :AnswerImageType.CheckWrong;
                    }
                }
                AnswerStatisticInfos.Add(s);
                if (s.IsRightAnswer)
                {
                    RightAnswers.Add(s);
                }
            }

            AnswerUserCount = statistics.AnswerCount;

            RankStatisticInfos.Clear();
            // Rows are numbered from 1, and the student's own row is flagged by matching user id.
            int rankIndex = 0;
            foreach (Tutor.Foundation.Data.Engine.RankStatistic rankStatistic in statistics.RankStatistics)
            {
                var rankInfo = new RankStatisticInfo
                {
                    RankIndex = rankIndex + 1,
                    NickName = rankStatistic.UserEntry.NickName,
                    RankTime = ExerciseStatisticsHelper.FormatRankTime(rankStatistic.TimeSpent),
                    IsStudentSelf = rankStatistic.UserEntry.UserId == userId
                };
                RankStatisticInfos.Add(rankInfo);
                ++rankIndex;
                // Stops after ten rows, so longer rank lists are cut to the first ten in their
                // given order.
                if (rankIndex == 10)
                {
                    break;
                }
            }


            // With a null answer, StudentAnswers keeps whatever it held before.
            if (userAnswer != null)
            {
                if (userAnswer.Type == (int) QuestionType.Choice)
                {
                    var ca = userAnswer as ChoiceAnswerVO;
                    // The choice is a comma-separated list of option indices, e.g. "0,2" selects
                    // the first and third options; empty pieces are skipped.
                    var selectOptions = ca.Choice?.Split(',');
                    StudentAnswers.Clear();
                    foreach (string option in selectOptions ?? new string[0])
                    {
                        if (!string.IsNullOrEmpty(option))
                        {
                            StudentAnswers.Add(AnswerStatisticInfos[int.Parse(option)]);
                        }
                    }

                }
                else
                {
                    // Non-choice answers leave StudentAnswers untouched and only log the
                    // unexpected type.
                    CommonLogger.Warn(Formatter3, "ExerciseStatisticsViewModel", "InitExerciseStatistics", string.Format("unexpected type {0}", userAnswer.Type));
                }
                
            }

            // Fields are written into the existing StudentRank object instead of replacing it; a
            // null rank keeps the previous values.
            if (answerRank != null)
            {
                StudentRank.NickName = answerRank.Name;
                StudentRank.RankIndex = answerRank.Rank;
                StudentRank.RankTime = ExerciseStatisticsHelper.FormatRankTime(answerRank.ElapsedTime);
                StudentRank.IsStudentSelf = answerRank.Id == userId;
            }
            
        }


        public void UpdateExerciseStatistics(Tutor.Foundation.Data.Engine.ExerciseStatistics statistics,
            AnswerVO userAnswer,
            int userId, 
            AnswerRankVO answerRank)
        {
            InitExerciseStatistics(Question, statistics, userAnswer, userId, answerRank);
        }


    }
}
