/*
 * The answer sheet of an exercise page in the older lecture room: the options of the page's
 * choice question as buttons, submit, and previous / next over the exercise section's pages; past
 * the last page, once the answer is in, next shows the statistics. A submitted choice goes to
 * UserAnswerHandler with the seconds since the exercise started.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using GalaSoft.MvvmLight;
using Tutor.Foundation.Data.Engine;
using Tutor.Foundation.json;
using Tutor.Foundation.Util;

namespace Tutor.Student.MVVM.Control
{
    /// <summary>
    /// Builds its whole sheet in code; the host supplies the three handlers and learns of page
    /// moves and the submitted answer only through them.
    /// </summary>
    public class ExerciseOptionControl : UserControl
    {
        private readonly QuestionVO _question;
        private readonly long _startTime;
        /// <summary>
        /// One toggle per option, in option order, so an option's position in this list equals its
        /// Tag and its letter offset from A.
        /// </summary>
        private readonly List<ToggleButton> _options = new List<ToggleButton>();

        public ExerciseOptionViewModel Context { get; }

        public Action<int, bool> PreviousPageHandler { get; set; }
        public Action<int, bool> NextPageHandler { get; set; }
        public Action<UserAnswerVO> UserAnswerHandler { get; set; }

        public ExerciseOptionControl(LectureSection section, QuestionVO question, ExerciseVO exercise, int userId,
            int episodeId, int currentPageId, long startTime, bool submitted)
        {
            _question = question;
            _startTime = startTime;
            // A null section gives an empty page list; previous and next then do nothing until the
            // answer is in, and after that next goes straight to the statistics.
            Context = new ExerciseOptionViewModel(section?.Pages.Select(p => p.Id).ToList() ?? new List<int>(), currentPageId)
            {
                HasSubmitted = submitted
            };
            // A current page that is not among the section's pages starts at index 0, the first
            // page.
            Context.PageIndex = Context.GetPageIndex();
            DataContext = Context;
            Content = BuildSheet();
        }

        private UIElement BuildSheet()
        {
            var panel = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Bottom };
            var previous = new Button { Content = "上一页" };
            previous.Click += (s, e) => GoTo(-1);
            panel.Children.Add(previous);

            // Only the first accessory's options count; a question without them gets no option
            // buttons, so submit can never send anything.
            var options = _question?.Accessories?.FirstOrDefault()?.Options?.ToList() ?? new List<string>();
            for (var i = 0; i < options.Count; i++)
            {
                // The label is a letter (the third option shows C) but Tag keeps the zero-based
                // index, which is what Submit sends, here as "2".
                var option = new ToggleButton { Content = ((char)('A' + i)).ToString(), Tag = i };
                option.Click += (s, e) => Select((ToggleButton)s);
                _options.Add(option);
                panel.Children.Add(option);
            }

            var submit = new Button { Content = "提交" };
            submit.Click += (s, e) => Submit();
            panel.Children.Add(submit);

            var next = new Button { Content = "下一页" };
            next.Click += (s, e) => GoTo(1);
            panel.Children.Add(next);
            return panel;
        }

        private void Select(ToggleButton chosen)
        {
            foreach (var option in _options)
            {
                // Checking one option unchecks the rest, so at most one is chosen; once submitted
                // every click leaves all of them unchecked.
                option.IsChecked = !Context.HasSubmitted && option == chosen;
            }
        }

        private void Submit()
        {
            var chosen = _options.FirstOrDefault(o => o.IsChecked == true);
            // Submitting again, without a question, or with no option checked does nothing.
            if (Context.HasSubmitted || _question == null || chosen == null)
            {
                return;
            }
            // Whole seconds, truncated: a start 95,800 ms ago gives 95. No start time gives 0, and
            // a start in the future is clamped to 0 rather than going negative.
            var elapsed = _startTime > 0 ? (int)Math.Max(0, (TimeManager.UtcNowMillisecond - _startTime) / 1000) : 0;
            var answer = new UserAnswerVO
            {
                QuestionId = _question.Id,
                Time = elapsed,
                Answer = new ChoiceAnswerVO { Type = AnswerVO.ChoiceType, Choice = chosen.Tag.ToString() }
            };
            // Marked before the handler runs, so any later click on submit returns early.
            Context.HasSubmitted = true;
            UserAnswerHandler?.Invoke(answer);
        }

        /// <summary>
        /// The page before (-1) or after (+1) in the section; after the last page the statistics,
        /// before the first page back from them.
        /// </summary>
        private void GoTo(int step)
        {
            // Previous returns to the last page only from the statistics position (index equal to
            // the page count), sending that page's id.
            if (Context.HasShowStatistics && step < 0 && Context.PageIndex >= Context.PageIds.Count)
            {
                Context.PageIndex = Context.PageIds.Count - 1;
                PreviousPageHandler?.Invoke(Context.PageIds.LastOrDefault(), false);
                return;
            }
            var index = Context.PageIndex + step;
            // Past the last page only once submitted: with 3 pages, next from index 2 sets index 3
            // and asks for statistics with page id -1; not submitted, the range check below stops
            // it.
            if (index >= Context.PageIds.Count && Context.HasSubmitted)
            {
                Context.PageIndex = Context.PageIds.Count;
                NextPageHandler?.Invoke(-1, true);
                return;
            }
            if (index < 0 || index >= Context.PageIds.Count)
            {
                return;
            }
            // An ordinary move: the handler for this direction gets the new page's id and false
            // for no statistics.
            Context.PageIndex = index;
            (step < 0 ? PreviousPageHandler : NextPageHandler)?.Invoke(Context.PageIds[index], false);
        }
    }

    public class ExerciseOptionViewModel : ObservableObject
    {
        private readonly int _currentPageId;
        private bool _hasSubmitted;
        private bool _hasShowStatistics;
        /// <summary>
        /// Runs from 0 to PageIds.Count; the count itself marks the statistics position.
        /// </summary>
        private int _pageIndex;

        public ExerciseOptionViewModel(List<int> pageIds, int currentPageId)
        {
            PageIds = pageIds;
            _currentPageId = currentPageId;
        }

        public List<int> PageIds { get; }

        public bool HasSubmitted
        {
            get { return _hasSubmitted; }
            set { Set(ref _hasSubmitted, value); }
        }

        public bool HasShowStatistics
        {
            get { return _hasShowStatistics; }
            set { Set(ref _hasShowStatistics, value); }
        }

        public int PageIndex
        {
            get { return _pageIndex; }
            set { Set(ref _pageIndex, value); }
        }

        /// <summary>
        /// Where the page on screen is among the section's pages (0 when it is not one of them).
        /// </summary>
        public int GetPageIndex()
        {
            return Math.Max(0, PageIds.IndexOf(_currentPageId));
        }
    }
}
