/*
 * The answer sheet of a one-to-one exercise page: the options of the page's choice question as
 * buttons, a submit button and buttons to the exercise's previous and next question pages. A
 * submitted choice goes to UserAnswerHandler and is kept in the per-user exercise statistics;
 * once every question of the exercise has an answer, LastAnswerHandler gets all of them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using GalaSoft.MvvmLight;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto.TutorProto;
using Tutor.Logic.Table;

namespace Tutor.Student.MVVM.Control
{
    /// <summary>
    /// The constructor picks the question named by the current page's section. If no question
    /// matches, the sheet has no options and both submit and paging do nothing.
    /// </summary>
    public class TutorialExerciseOptionControl : UserControl
    {
        // Section type and question role of an exercise page (as TutorialLivePage tests them).
        private const int ExerciseSectionType = 8;
        private const int ExerciseQuestionRole = 4;
        // Exercise state kept in the statistics: answered.
        private const int AnsweredState = 2;

        private readonly KeynoteInfoProto _keynoteInfo;
        private readonly List<QuestionVo> _questions;
        private readonly QuestionVo _question;
        /// <summary>
        /// This instance is passed to the page handlers, so the page they open can reuse the
        /// statistics loaded here.
        /// </summary>
        private readonly TutorialExerciseStatisticsHelper _statistics = new TutorialExerciseStatisticsHelper();
        /// <summary>
        /// Starts when the control is built. The submitted Time is the whole seconds elapsed since
        /// then, so 12.9 s is sent as 12.
        /// </summary>
        private readonly Stopwatch _elapsed = Stopwatch.StartNew();
        /// <summary>
        /// The option buttons in option order; each Tag holds the option's zero-based index.
        /// </summary>
        private readonly List<ToggleButton> _options = new List<ToggleButton>();

        public TutorialExerciseOptionViewModel Context { get; } = new TutorialExerciseOptionViewModel();

        public Action<int, TutorialExerciseStatisticsHelper> PreviousPageHandler { get; set; }
        public Action<int, TutorialExerciseStatisticsHelper> NextPageHandler { get; set; }
        public Action<UserAnswerVo> UserAnswerHandler { get; set; }
        public Action<List<UserAnswerVo>> LastAnswerHandler { get; set; }

        public TutorialExerciseOptionControl(KeynoteInfoProto keynoteInfo, IEnumerable<QuestionVo> questions, int userId,
            int episodeId, int currentPageId)
        {
            _keynoteInfo = keynoteInfo;
            // A null question list becomes empty. The list is copied so IndexOf and the
            // all-answered check work on one fixed sequence.
            _questions = questions?.ToList() ?? new List<QuestionVo>();
            _statistics.Load(episodeId);
            var section = SectionOf(currentPageId);
            // When the page has no section, the comparison is against null and matches no
            // question, leaving _question null.
            _question = _questions.FirstOrDefault(q => q.Id == section?.QuestionId);
            DataContext = Context;
            // An exercise already marked answered in the statistics opens locked, so it cannot be
            // submitted twice.
            Context.HasSubmitted = _question != null && _statistics.GetExercise(_question.Id)?.State == AnsweredState;
            Content = BuildSheet();
        }

        private UIElement BuildSheet()
        {
            var panel = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Bottom };
            var previous = new Button { Content = "上一题" };
            previous.Click += (s, e) => GoTo(-1, PreviousPageHandler);
            panel.Children.Add(previous);

            // Options come from the first OptionAccessoryVo only. Labels are letters by index, so
            // index 0 shows "A" and index 2 shows "C".
            var options = _question?.Accessories?.OfType<OptionAccessoryVo>().FirstOrDefault()?.Options?.ToList() ?? new List<string>();
            for (var i = 0; i < options.Count; i++)
            {
                var option = new ToggleButton { Content = ((char)('A' + i)).ToString(), Tag = i };
                option.Click += (s, e) => Select((ToggleButton)s);
                _options.Add(option);
                panel.Children.Add(option);
            }

            var submit = new Button { Content = "提交" };
            submit.Click += (s, e) => Submit();
            panel.Children.Add(submit);

            var next = new Button { Content = "下一题" };
            next.Click += (s, e) => GoTo(1, NextPageHandler);
            panel.Children.Add(next);
            return panel;
        }

        /// <summary>
        /// Keeps at most one option checked: clicking B unchecks every other option, including A.
        /// </summary>
        private void Select(ToggleButton chosen)
        {
            if (Context.HasSubmitted)
            {
                return;
            }
            foreach (var option in _options)
            {
                option.IsChecked = option == chosen;
            }
        }

        private void Submit()
        {
            // With no option checked, nothing is sent.
            var chosen = _options.FirstOrDefault(o => o.IsChecked == true);
            if (Context.HasSubmitted || _question == null || chosen == null)
            {
                return;
            }

            // QuestionIndex is the question's position in the list given to the constructor.
            // Choice is the zero-based index as text, so option "B" is sent as "1".
            var answer = new UserAnswerVo
            {
                QuestionId = _question.Id,
                QuestionIndex = _questions.IndexOf(_question),
                Time = (int)_elapsed.Elapsed.TotalSeconds,
                Answer = new ChoiceAnswerVo { Type = AnswerType.Choice, Choice = chosen.Tag.ToString() }
            };
            // The answer is stored on the QuestionVo itself, which is what the all-answered check
            // below reads.
            _question.UserAnswer = answer;
            _statistics.UpdateState(_question.Id, AnsweredState, ((ChoiceAnswerVo)answer.Answer).Choice, answer.Time);
            Context.HasSubmitted = true;
            UserAnswerHandler?.Invoke(answer);

            // Whichever submit completes the set fires LastAnswerHandler, with the answers in
            // question order.
            if (_questions.All(q => q.UserAnswer != null))
            {
                LastAnswerHandler?.Invoke(_questions.Select(q => q.UserAnswer).ToList());
            }
        }

        /// <summary>
        /// The page of the question before (-1) or after (+1) this one in the exercise.
        /// </summary>
        private void GoTo(int step, Action<int, TutorialExerciseStatisticsHelper> handler)
        {
            // IndexOf returns -1 when _question is null, and -1 + 1 = 0 would pass the range test.
            // That is why null is checked separately below.
            var index = _questions.IndexOf(_question) + step;
            if (_question == null || index < 0 || index >= _questions.Count)
            {
                return;
            }
            var target = _questions[index].Id;
            // Finds pages whose section is an exercise section for the target question. Take(1)
            // means at most one handler call, and none when no page matches.
            var pages = _keynoteInfo?.PageToSections.Where(p => (p.Value as SectionProto)?.QuestionId == target
                                                                && IsExercise(p.Value as SectionProto)).Select(p => p.Key);
            foreach (var pageId in pages?.Take(1) ?? Enumerable.Empty<int>())
            {
                handler?.Invoke(pageId, _statistics);
            }
        }

        private SectionProto SectionOf(int pageId)
        {
            // Returns null when there is no keynote, the page is not mapped, or its section is not
            // a SectionProto.
            return _keynoteInfo != null && _keynoteInfo.PageToSections.TryGetValue(pageId, out var section)
                ? section as SectionProto
                : null;
        }

        private static bool IsExercise(SectionProto section)
        {
            return section != null && section.Type == ExerciseSectionType && section.QuestionRole == ExerciseQuestionRole;
        }

    }

    /// <summary>
    /// Set raises change notification, so bindings to HasSubmitted update when a submit locks the
    /// sheet.
    /// </summary>
    public class TutorialExerciseOptionViewModel : ObservableObject
    {
        private bool _hasSubmitted;

        public bool HasSubmitted
        {
            get { return _hasSubmitted; }
            set { Set(ref _hasSubmitted, value); }
        }
    }
}
