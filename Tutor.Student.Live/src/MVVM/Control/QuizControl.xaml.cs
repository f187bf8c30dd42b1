/*
 * Code-behind for the quiz panel: it turns previous, next, submit and option clicks into calls on
 * the view model held in DataContext. Both navigation handlers save the current answer unless
 * replaying, move PageIndex, and reset the choices when the new page belongs to a different
 * question. They then redraw the page, update the helper page id and raise a bubbling routed event
 * carrying whether the statistics view is now shown. Option clicks update the option's status, log
 * the choice in real time and save the answer again.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Tutor.Foundation.Json;
using Tutor.Logic.RealTimeLog;
using Tutor.UI.Control;

namespace Tutor.Student.MVVM.Control
{
    public partial class QuizControl
    {
        public delegate void PageButtonClickExtraActionHandler(object sender, PageButtonClickEventArgs e);
        /// <summary>
        /// Routed event raised after every previous/next click, so ancestor elements can react to
        /// page changes without referencing this control.
        /// </summary>
        public event PageButtonClickExtraActionHandler PageButtonClickExtraAction
        {
            add { AddHandler(PageButtonClickExtraActionEvent, value); }
            remove { RemoveHandler(PageButtonClickExtraActionEvent, value); }
        }
        /// <summary>
        /// Registered once per class with the Bubble strategy, so handlers attached on any parent
        /// element receive it.
        /// </summary>
        private static readonly RoutedEvent PageButtonClickExtraActionEvent =
            EventManager.RegisterRoutedEvent("PageButtonClickExtraAction", RoutingStrategy.Bubble, typeof(PageButtonClickExtraActionHandler),
                typeof(QuizControl));

        public QuizControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null when DataContext is any other type; every handler below dereferences it without a
        /// check, so the view model must be bound before any click.
        /// </summary>
        public UnifiedQuizControlViewModel Context
        {
            get
            {
                return DataContext as UnifiedQuizControlViewModel;
            }
        }

        /// <summary>
        /// Leaving the statistics view only hides it and refreshes the buttons, so the user returns
        /// to the page that was showing; otherwise the answer is saved and the index steps back.
        /// </summary>
        private void OnPreviousButton(object sender, RoutedEventArgs e)
        {
            var index = Context.PageIndex - 1;
            var pageCount = Context.AllQuestionPageIds.Count;
            // Captured before PageIndex moves so the comparison afterwards can tell whether the
            // new page shows a different question; pages of the same question keep their choices.
            var beforeQuestionId = -1;
            if (Context.ShowStatistics)
            {
                Context.ShowStatistics = false;
                Context.UpdateButtonStateByIndex();
            }
            else
            {
                if (!Context.IsReplay)
                {
                    Context.AddUserAnswerVo();
                    beforeQuestionId = Context.QuestionId;
                }
                // On the first page index is -1, so PageIndex is left unchanged and the same page
                // is shown again.
                if (index >= 0 && index < pageCount)
                {
                    Context.PageIndex = index;
                }
                //如果是回顾情况，直接显示当前答案；非回顾情况，如果当前题目和之前题目号码不一样，清空选项
                if (!Context.IsReplay)
                {
                    if (beforeQuestionId != Context.QuestionId)
                    {
                        Context.InitQuestionChoice();
                    }
                }
            }
            //显示新的题目
            Context.ShowPage();
            Context.UpdateHelperPageId();
            // ShowStatistics is always false here, because moving backwards never opens the
            // statistics view.
            RaiseEvent(new PageButtonClickEventArgs {RoutedEvent = PageButtonClickExtraActionEvent, ShowStatistics = false});
            BlankFillingTextBox.CaretIndex = 70;
        }

        private void OnNextButton(object sender, RoutedEventArgs e)
        {
            var pageIndex = Context.PageIndex;
            var pageCount = Context.AllQuestionPageIds.Count;
            var index = pageIndex + 1;
            var statistics = false;
            var beforeQuestionId = -1;

            if (!Context.IsReplay)
            {
                Context.AddUserAnswerVo();
                beforeQuestionId = Context.QuestionId;
            }
            // Example: with 3 pages on index 2, index 3 reaches the count, so outside replay the
            // statistics view opens and PageIndex stays 2; in replay the index is assigned
            // directly.
            if (index >= pageCount && !Context.IsReplay)
            {
                statistics = true;
                Context.ShowStatistics = true;
                Context.UpdateButtonStateByIndex();
            }
            else
            {
                Context.PageIndex = index;
            }

            if (!Context.IsReplay)
            {
                if (beforeQuestionId != Context.QuestionId)
                {
                    Context.InitQuestionChoice();
                }
            }
            // The statistics view replaces the page, so ShowPage is skipped when it opens.
            if (!statistics)
            {
                Context.ShowPage();
            }
            Context.UpdateHelperPageId();
            RaiseEvent(new PageButtonClickEventArgs { RoutedEvent = PageButtonClickExtraActionEvent, ShowStatistics = statistics });
            BlankFillingTextBox.CaretIndex = 70;
        }

        private void OnSubmitButton(object sender, RoutedEventArgs e)
        {
            Keyboard.ClearFocus();
            Context.CheckAndSubmitAnswer();
        }

        /// <summary>
        /// Single choice marks the clicked option selected and lets the view model update the rest;
        /// judge choice toggles between None and Selected, and other statuses are left as they are.
        /// </summary>
        private void OnOptionChecked(object sender, RoutedEventArgs e)
        {
            Context.RaisePropertyChanged("Options");
            var button = sender as OptionButton;
            var op = button?.DataContext as Tutor.Logic.ViewModel.Option;
            if (op != null)
            {
                switch (op.OptionType)
                {
                    case QuestionType.SingleChoice:
                        op.Status = OptionStatus.Selected;
                        Context.UpdateOptionStatus(op);
                        break;
                    case QuestionType.JudgeChoice:
                        switch (op.Status)
                        {
                            case OptionStatus.None:
                                op.Status = OptionStatus.Selected;
                                break;
                            case OptionStatus.Selected:
                                op.Status = OptionStatus.None;
                                break;
                        }
                        break;
                }
            }
            //记录选择选项这个行为
            if (op.OptionType == QuestionType.JudgeChoice || op.OptionType == QuestionType.SingleChoice)
            {
                const string eventName = "/lesson/live/quizOptionCheck";
                var parameters = new System.Collections.Generic.Dictionary<string, string>()
                {
                    {"checkOption", op.OptionContent},
                    {"pageId", Context.CurrentPageId.ToString()},
                    {"selectedOption", string.Join(",", Context.GetChosenOptionIndex())}
                };
                RealTimeLogger.LogEvent(eventName, parameters);
            }
            // The answer is saved after every check, so the selection is recorded even if the user
            // never navigates.
            Context.AddUserAnswerVo();
        }
    }
}
