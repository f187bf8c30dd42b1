/*
 * Keeps the paging and answer-display state for a quiz panel that steps through the page ids in
 * AllQuestionPageIds. Setting PageIndex, directly or through UpdatePageIndex, is the only thing
 * that recomputes CanGoNext, CanGoPrevious, PrePageButtonVisible and CurrentQuestionIndex. So
 * AllQuestionPageIds, and the HasSubmitted, IsMentor, IsReplay and ShowStatistics flags that feed
 * that calculation, must be set before the index, or UpdateButtonStateByIndex must be called again
 * afterwards. Derived classes supply the empty virtual hooks for setting up choices, recording
 * answers and submitting. The base only reads Options to report which letters were chosen, and
 * asks the keynote service to show the current page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tutor.Student.MVVM.Interface;
using GalaSoft.MvvmLight;
using System.Collections.ObjectModel;
using Tutor.Logic.ViewModel;
using Tutor.Foundation.Json;
using Tutor.Foundation.Service;
using Tutor.Foundation.Proto.Interface;
using Tutor.Foundation.Proto.LargeProto;

namespace Tutor.Student.MVVM.Control
{
    public class QuizControlViewModelBase : ViewModelBase
    {
        public QuizControlViewModelBase(IToastService toastService, IKeynoteAware keynoteAware, IMessageBoxService messageBoxService)
        {
            ToastService = toastService;
            KeynoteAware = keynoteAware;
            MessageBoxService = messageBoxService;
        }

        protected IKeynoteAware KeynoteAware { get; set; }
        protected IToastService ToastService { get; set; }
        protected IMessageBoxService MessageBoxService { get; set; }
        /// <summary>
        /// Getter-only, so the base never replaces this dictionary; overrides may return a
        /// different one.
        /// </summary>
        public virtual Dictionary<int, UnifiedUserAnswerVo> UnifiedAnswers { get; } = new Dictionary<int, UnifiedUserAnswerVo>();
        public ObservableCollection<Option> Options { get; set; } = new ObservableCollection<Option>();
        public ObservableCollection<Option> UserOptions { get; set; } = new ObservableCollection<Option>();
        private bool _showOptionControl;
        private bool _isLiveQuiz;
        private int _pageIndex;
        private bool _hasSubmitted;
        private bool _enableSubmitButton;
        private bool _showStatistics;
        private bool _canGoPrevious;
        private bool _prePageButtonVisible;
        private bool _canGoNext;
        private long _elpasedTime;
        private int _totalQuestionCount;
        private int _currentQuestionIndex;
        private bool _answerCorrect;
        private bool _isBlankFilling;
        private bool _canBeSubmitted;

        /// <summary>
        /// In the base this has no setter, so it always reads 0 unless a derived class overrides
        /// it.
        /// </summary>
        public virtual int QuestionId { get; }
        public long QuizId { get; set; }
        public bool IsReplay { get; set; }
        public bool IsMentor { get; set; }
        public bool IsAdmin { get; set; }
        public virtual List<int> AllQuestionPageIds { get; set; }

        protected List<SectionProto> Sections { get; set; }
        protected Tutor.Foundation.Const.ContinuousQuizType QuizType { get; set; }

        public bool ShowOptionControl
        {
            get { return _showOptionControl; }
            set { Set(() => ShowOptionControl, ref _showOptionControl, value); }
        }

        public bool IsLiveQuiz
        {
            get { return _isLiveQuiz; }
            set { Set(() => IsLiveQuiz, ref _isLiveQuiz, value); }
        }

        /// <summary>
        /// PageIndex is the position in AllQuestionPageIds, not a page id.
        /// </summary>
        public int PageIndex
        {
            get { return _pageIndex; }
            set
            {
                // Negative values are dropped and the previous index stays. UpdatePageIndex relies
                // on this, since IndexOf gives -1 for an unknown id. Values past the end are not
                // checked, and CurrentPageId then throws.
                if (value < 0)
                {
                    return;
                }
                _pageIndex = value;
                UpdateButtonStateByIndex();
            }
        }

        public bool HasSubmitted
        {
            get { return _hasSubmitted; }
            set { Set(() => HasSubmitted, ref _hasSubmitted, value); }
        }

        public bool EnableSubmitButton
        {
            get { return _enableSubmitButton; }
            set { Set(() => EnableSubmitButton, ref _enableSubmitButton, value); }
        }

        public bool ShowStatistics
        {
            get { return _showStatistics; }
            set { Set(() => ShowStatistics, ref _showStatistics, value); }
        }

        public bool CanGoPrevious
        {
            get { return _canGoPrevious; }
            set { Set(() => CanGoPrevious, ref _canGoPrevious, value); }
        }

        public bool PrePageButtonVisible
        {
            get { return _prePageButtonVisible; }
            set { Set(() => PrePageButtonVisible, ref _prePageButtonVisible, value); }
        }

        public bool CanGoNext
        {
            get { return _canGoNext; }
            set
            {
                Set(() => CanGoNext, ref _canGoNext, value);
            }
        }

        public int CurrentPageId
        {
            // Throws if AllQuestionPageIds is null or PageIndex is outside it.
            get { return AllQuestionPageIds[PageIndex]; }
        }

        public long ElapsedTime
        {
            get { return _elpasedTime; }
            set { Set(() => ElapsedTime, ref _elpasedTime, value); }
        }
        public int TotalQuestionCount
        {
            get { return _totalQuestionCount; }
            set { Set(() => TotalQuestionCount, ref _totalQuestionCount, value); }
        }

        public int CurrentQuestionIndex
        {
            get { return _currentQuestionIndex; }
            set { Set(() => CurrentQuestionIndex, ref _currentQuestionIndex, value); }
        }

        /// <summary>
        /// 答对答错视图展示
        /// </summary>
        public bool AnswerCorrect
        {
            get { return _answerCorrect; }
            set { Set(() => AnswerCorrect, ref _answerCorrect, value); }
        }

        public bool IsBlankFilling
        {
            get { return _isBlankFilling; }
            set { Set(() => IsBlankFilling, ref _isBlankFilling, value); }
        }

        /// <summary>
        /// 是否可以进行提交操作
        /// </summary>
        public bool CanBeSubmitted
        {
            get { return _canBeSubmitted; }
            set { Set(() => CanBeSubmitted, ref _canBeSubmitted, value); }
        }

        private string _correctChoiceAnswer;
        public string CorrectChoiceAnswer
        {
            get { return _correctChoiceAnswer; }
            set { Set(() => CorrectChoiceAnswer, ref _correctChoiceAnswer, value); }
        }

        private string _blankFillingAnswer;
        public string BlankFillingAnswer
        {
            get { return _blankFillingAnswer; }
            set { Set(() => BlankFillingAnswer, ref _blankFillingAnswer, value); }
        }

        private string _blankFillingRightAnswer;
        public string BlankFillingRightAnswer
        {
            get { return _blankFillingRightAnswer; }
            set { Set(() => BlankFillingRightAnswer, ref _blankFillingRightAnswer, value); }
        }

        /// <summary>
        /// With 3 pages at index 0, CanGoNext is true and CanGoPrevious is false. At index 2, the
        /// last page, CanGoNext is true only if the learner has submitted or is a mentor, and this
        /// is not a replay. Showing statistics always forces CanGoNext to false.
        /// </summary>
        public void UpdateButtonStateByIndex()
        {
            var pageCount = AllQuestionPageIds.Count;
            CanGoNext = (PageIndex < pageCount - 1 //至少不是最后一页
                || (PageIndex == pageCount - 1 && (HasSubmitted || IsMentor) && !IsReplay)
            )
            && !ShowStatistics;
            CanGoPrevious = PageIndex > 0;
            // The back button is shown only when there is more than one page, even on the first
            // page where it is disabled.
            PrePageButtonVisible = pageCount > 1;

            // Without sections, every page counts as question 1.
            if (Sections == null)
            {
                CurrentQuestionIndex = 1;
                return;
            }
            // CurrentQuestionIndex becomes the 1-based position of the section that holds the
            // current page. The break leaves only the inner loop, so if a page id appears in
            // several sections the last one wins. If no section holds it, the previous value is
            // kept.
            for (int i = 0; i < Sections.Count; i++)
            {              
                var pages = Sections[i].GetPages();
                foreach (var q in pages)
                {
                    if (q.Id == CurrentPageId)
                    {
                        // set current question index
                        CurrentQuestionIndex = i + 1;
                        break;
                    }
                }
            }

        }

        public virtual void UpdateOptionStatus(Option op)
        {
            
        }

        public virtual void AddUserAnswerVo()
        {
            
        }

        /// <summary>
        /// Before submission this returns the current index. After submission it returns one past
        /// the last index, for example 5 for five pages.
        /// </summary>
        public int GetPageIndex()
        {
            if (HasSubmitted == false)
            {
                return PageIndex;
            }
            else
            {
                return AllQuestionPageIds.Count;
            }
        }

        public virtual void InitQuestionChoice()
        {
            
        }

        public virtual void UpdateUnifiedAnswerStatus(CorrectCountRankStudentReportVo answer)
        {
            
        }

        public virtual  void UpdateHelperPageInfo()
        {
            
        }

        public virtual void CheckAndSubmitAnswer()
        {
            
        }

        /// <summary>
        /// The index is set first, so the navigation state and CurrentPageId already point at the
        /// new page when an override of InitQuestionChoice runs. An unknown pageId leaves the old
        /// index in place but still calls InitQuestionChoice.
        /// </summary>
        public void UpdatePageIndex(int pageId)
        {
            PageIndex = AllQuestionPageIds.IndexOf(pageId);

            InitQuestionChoice();
        }

        /// <summary>
        /// Displays the page at PageIndex through the keynote service. PageIndex must be in range.
        /// </summary>
        public void ShowPage()
        {
            //跳转题目
            KeynoteAware.ShowPage(AllQuestionPageIds[PageIndex]);
        }

        public void HideOptionControl()
        {
            ShowOptionControl = false;
        }

        /// <summary>
        /// Options are read in their collection order, so the result follows display order, not the
        /// order in which they were clicked.
        /// </summary>
        public List<int> GetChosenOptionIndex()
        {
            var chosenOptions = Options.Where(op => op.Status == OptionStatus.Chosen).ToList();
            var result = new List<int>();
            if (!chosenOptions.Any())
            {
                return result;
            }
            // The first character of the content is taken as the option letter, so "C. ..." gives
            // 2. Empty content would throw here.
            result.AddRange(chosenOptions.Select(option => option.OptionContent[0] - 'A'));
            return result;
        }
    }
}
