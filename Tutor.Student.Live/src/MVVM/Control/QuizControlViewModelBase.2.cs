/*
 * Base view model for quiz navigation state: the position in AllQuestionPageIds, the statistics,
 * submit, replay and mentor flags, and the button flags derived from them. Its answer, choice,
 * option and helper-page hooks are empty virtual methods, and the quiz control calls them during
 * navigation. Assigning PageIndex recomputes the button flags, which read AllQuestionPageIds and
 * Sections, so the page list must be set first. The other bindable properties notify the view
 * through MvvmLight's Set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Timers;
using GalaSoft.MvvmLight;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.Interface;
using Tutor.Foundation.Proto.LargeProto;
using Tutor.Logic.ViewModel;

namespace Tutor.Student.MVVM.Control
{
    public class QuizControlViewModelBase : ViewModelBase
    {
        //题目ID
        public virtual int QuestionId { get; }

        //所有045页的id
        public virtual List<int> AllQuestionPageIds { get; set; }

        //更新选项状态
        public virtual void UpdateOptionStatus(Option op)
        {

        }

        //添加用户答案
        public virtual void AddUserAnswerVo()
        {

        }

        //初始化题目选项
        public virtual void InitQuestionChoice()
        {

        }

        //从教师端回顾答案
        public virtual void UpdateUnifiedAnswerStatus(CorrectCountRankStudentReportVo answer)
        {

        }

        //更新演示页的题干Id
        public virtual void UpdateHelperPageId()
        {

        }

        //课堂练习id
        public long QuizId { get; set; }

        //是不是回顾情况
        public bool IsReplay { get; set; }

        //是不是助教
        public bool IsMentor { get; set; }

        //是否是管理端助教
        public bool IsAdmin { get; set; }

        //课堂练习的Section
        protected List<SectionProto> Sections { get; set; }

        public bool IsLiveQuiz
        {
            get { return _isLiveQuiz; }
            set { Set(() => IsLiveQuiz, ref _isLiveQuiz, value); }
        }

        /// <summary>
        /// Get-only virtual dictionaries created empty; derived classes can override them to supply
        /// their own storage.
        /// </summary>
        public virtual Dictionary<long, UserAnswerVo> Answers { get; } = new Dictionary<long, UserAnswerVo>();
        public virtual Dictionary<int, UnifiedUserAnswerVo> UnifiedAnswers { get; } = new Dictionary<int, UnifiedUserAnswerVo>();
        //选项状态集合
        public ObservableCollection<Option> Options { get; set; } = new ObservableCollection<Option>();
        private bool _isLiveQuiz;

        /// <summary>
        /// 上一页、下一页导航相关
        /// </summary>
        //3. 页面索引 （PageIndex）
        private int _pageIndex;
        /// <summary>
        /// Negative values are silently ignored and no upper bound is checked. Unlike the other
        /// properties this setter raises no change notification itself; it recomputes the button
        /// flags instead, even when the value is unchanged.
        /// </summary>
        public int PageIndex
        {
            get { return _pageIndex; }
            set {
                if (value < 0)  //前方禁止越界
                    return;
                _pageIndex = value;
                UpdateButtonStateByIndex(); 
            }
        }

        private bool _hasSubmitted;

        public bool HasSubmitted
        {
            get { return _hasSubmitted; }
            set
            {
                Set(() => HasSubmitted, ref _hasSubmitted, value);
            }
        }

        private bool _enableSubmitButton;

        public bool EnableSubmitButton
        {
            get { return _enableSubmitButton; }
            set
            {
                Set(() => EnableSubmitButton, ref _enableSubmitButton, value);
            }
        }

        //8. 是否显示统计表 （ShowStatistics）
        private bool _showStatistics;
        public bool ShowStatistics
        {
            get { return _showStatistics; }
            set { Set(() => ShowStatistics, ref _showStatistics, value); }
        }

        /// <summary>
        /// 上一页按钮状态 （CanGoPrevious/HasPrePage）
        /// </summary>
        private bool _canGoPrevious;
        public bool CanGoPrevious
        {
            get { return _canGoPrevious; }
            set { Set(() => CanGoPrevious, ref _canGoPrevious, value); }
        }

        private bool _prePageButtonVisible;
        public bool PrePageButtonVisible
        {
            get { return _prePageButtonVisible; }
            set { Set(() => PrePageButtonVisible, ref _prePageButtonVisible, value); }
        }

        /// <summary>
        /// 下一页按钮状态 （CanGoNext/HasNextPage）
        /// </summary>
        private bool _canGoNext;
        public bool CanGoNext
        {
            get { return _canGoNext; }
            set { Set(() => CanGoNext, ref _canGoNext, value); }
        }

        // 当前问题的ID，用来记录日志使用
        public int CurrentPageId => AllQuestionPageIds[PageIndex];

        private long _elpasedTime;
        public long ElapsedTime
        {
            get { return _elpasedTime; }
            set
            {
                Set(() => ElapsedTime, ref _elpasedTime, value);
            }
        }

        private int _totalQuestionCount;

        public int TotalQuestionCount
        {
            get { return _totalQuestionCount; }
            set
            {
                Set(() => TotalQuestionCount, ref _totalQuestionCount, value);
            }
        }

        private int _currentQuestionIndex;

        public int CurrentQuestionIndex
        {
            get { return _currentQuestionIndex; }
            set{ Set(() => CurrentQuestionIndex, ref _currentQuestionIndex, value);}
        }

        private bool _answerCorrect;

        public bool AnswerCorrect
        {
            get { return _answerCorrect; }
            set { Set(() => AnswerCorrect, ref _answerCorrect, value); }
        }
        //根据页码更新按钮的状态
        public void UpdateButtonStateByIndex()
        {
            // Example: with 3 pages on index 2, CanGoNext is true only when submitted or mentor
            // and not replaying, because the next step is the statistics view; on index 0 or 1 it
            // is always true.
            int pageCount = AllQuestionPageIds.Count;
            // （1）已经显示统计表 统计表不可点击
            if (!ShowStatistics)
            {
                //如果练习没有提交（不能看到统计表）或者回顾情况不能点击下一页（看不到统计表） 最后一个页不能点击下一页
                CanGoNext = PageIndex < pageCount - 1 || (PageIndex == pageCount - 1 && (HasSubmitted || IsMentor) && !IsReplay);
            }
            else
            {
                // The statistics view is the end of navigation, so next stays disabled while it is
                // shown.
                CanGoNext = false;
            }
            // 第一个页不能点击上一页
            CanGoPrevious = PageIndex > 0;
            // 课堂练习只有一页 上一页的按钮不显示，但是回顾情况显示
            PrePageButtonVisible = pageCount > 1 || (pageCount == 1 && IsReplay);

            // Without sections both counters fall back to 1.
            if (Sections == null)
            {
                TotalQuestionCount = 1;
                CurrentQuestionIndex = 1;
                return;
            }
            // CurrentQuestionIndex becomes the 1-based number of the section containing the
            // current page. break leaves only the page loop, and the index keeps its old value if
            // no page matches. TotalQuestionCount is not set on this path.
            for (int i = 0; i < Sections.Count; i++)
            {
                foreach (var page in Sections[i].GetPages())
                {
                    if (page.Id == CurrentPageId)
                    {
                        CurrentQuestionIndex = i + 1;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 返回应该显示的页码
        /// </summary>
        public int GetPageIndex()
        {
            // 回顾情况，显示第一个题目的时候PageIndex要从0重新开始
            if (!HasSubmitted || IsReplay)
                return PageIndex;
            else
                return AllQuestionPageIds.Count;
        }

        /// <summary>
        /// IndexOf returns -1 for an id not in the list, which the PageIndex setter ignores, so the
        /// previous index stays; the choices are re-initialised in either case.
        /// </summary>
        public void UpdatePageIndex(int pageId)
        {
            PageIndex = AllQuestionPageIds.IndexOf(pageId);
            InitQuestionChoice();
        }
    }
}
