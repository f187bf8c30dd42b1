/*
 * Code-behind for the quiz panel. The previous and next handlers move the view model's PageIndex,
 * switch the statistics view on or off, and redraw the page. Each of them then raises a direct
 * routed event that says whether statistics are now shown. Option clicks change an option's status
 * according to its question type, log the choice, and store the answer. All state lives in the
 * view model reached through Context, so the handlers need DataContext to be a
 * QuizControlViewModelBase.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Tutor.Foundation.Json;
using Tutor.Logic.RealTimeLog;
using Tutor.Student.Logic;
using Tutor.Student.MVVM.ViewModel;
using Tutor.UI.Control;

namespace Tutor.Student.MVVM.Control
{
	/// <summary>
	/// QuizControl.xaml 的交互逻辑
	/// </summary>
	public partial class QuizControl
	{
		#region 自定义事件

		// 可路由事件
		private static readonly RoutedEvent PageButtonClickExtraActionEvent = EventManager.RegisterRoutedEvent(
			"PageButtonClickExtraAction",
			RoutingStrategy.Direct,
			typeof(PageButtonClickExtraActionHandler),
			typeof(QuizControl));

		// 委托
		public delegate void PageButtonClickExtraActionHandler(object sender, PageButtonClickEventArgs e);

		// 包装器
		public event PageButtonClickExtraActionHandler PageButtonClickExtraAction
		{
			// Add and remove go through AddHandler and RemoveHandler on the registered routed
			// event; with the Direct strategy only handlers on this control receive it.
			add
			{
				AddHandler(PageButtonClickExtraActionEvent, value);
			}
			remove
			{
				RemoveHandler(PageButtonClickExtraActionEvent, value);
			}
		}

		#endregion

		#region 属性

        /// <summary>
        /// Yields null when DataContext is not a QuizControlViewModelBase.
        /// </summary>
        public QuizControlViewModelBase Context =>  DataContext as QuizControlViewModelBase;

		#endregion

		#region Ctr

		public QuizControl() => InitializeComponent();

		#endregion

		#region 方法

		/// <summary>
		/// 上一题点击事件
		/// 向前翻一题
		/// </summary>
		private void OnPreviousButton(object sender, RoutedEventArgs e)
		{
			// 获取要翻到的新页码及总页数
			var newPageIndex = Context.PageIndex - 1;
			var totalPageCount = Context.AllQuestionPageIds.Count;

			// From the statistics view, Previous only hides statistics and keeps the index: after
			// Next on the last of 5 pages the index stays 4, so page 4 shows again.
			if (Context.ShowStatistics)
			{
				Context.ShowStatistics = false;
				Context.UpdateButtonStateByIndex();
			}
			else
			{
				// The answer is saved before PageIndex changes, so it is stored against the page
				// being left.
				Context.AddUserAnswerVo();
				var oldQuestionId = Context.QuestionId;
				// On the first page newPageIndex is -1, so the index stays and the page is only
				// redrawn.
				if (newPageIndex >= 0 && newPageIndex < totalPageCount)
				{
					Context.PageIndex = newPageIndex;
				}
				// Choices are reset only when the question id changes, so pages that share one id
				// keep their choices.
				if (oldQuestionId != Context.QuestionId)
				{
					Context.InitQuestionChoice();
				}
			}
			Context.ShowPage();
			Context.UpdateHelperPageInfo();
			// C#模拟基类事件的方法 
			var newEventArgs = new PageButtonClickEventArgs
			{
				RoutedEvent = PageButtonClickExtraActionEvent,
				ShowStatistics = false
			};
			// ShowStatistics is always false here because Previous never opens the statistics
			// view.
			RaiseEvent(newEventArgs);
			BlankFillingTextBox.CaretIndex = 70;
		}

		/// <summary>
		/// 下一题点击事件
		/// 向后翻一题
		/// </summary>
		private void OnNextButton(object sender, RoutedEventArgs e)
		{
			var oldPageIndex = Context.PageIndex;
			var totalPageCount = Context.AllQuestionPageIds.Count;
			var newPageIndex = oldPageIndex + 1;
			var isLastPage = false;

			Context.AddUserAnswerVo();
			var oldQuestionId = Context.QuestionId;

			// Only outside replay does stepping past the last page open statistics; in replay
			// PageIndex is set to newPageIndex even when it equals totalPageCount.
			if (newPageIndex >= totalPageCount && !Context.IsReplay)
			{
				isLastPage = true;
				Context.ShowStatistics = true;
				Context.UpdateButtonStateByIndex();
			}
			else
			{
				Context.PageIndex = newPageIndex;
			}

			if (oldQuestionId != Context.QuestionId)
			{
				Context.InitQuestionChoice();
			}
			// When statistics take over, the question page is not redrawn.
			if (!isLastPage)
			{
				Context.ShowPage();
			}
			Context.UpdateHelperPageInfo();
			var newEventArgs = new PageButtonClickEventArgs
			{
				RoutedEvent = PageButtonClickExtraActionEvent,
				ShowStatistics = isLastPage
			};
			RaiseEvent(newEventArgs);
			BlankFillingTextBox.CaretIndex = 70;

		}

		/// <summary>
		/// 提交按键
		/// 提交当前选择
		/// </summary>
		private void OnSubmitButton(object sender, RoutedEventArgs e)
		{
			Context.CheckAndSubmitAnswer();
		}

        /// <summary>
        /// 选项事件
        /// </summary>
		private void OnOptionChecked(object sender, RoutedEventArgs e)
		{
			Context.RaisePropertyChanged("Options");
			var button = sender as OptionButton;
			// Other senders are ignored, although the Options change notice has already been
			// raised.
			if (!(button?.DataContext is Tutor.Logic.ViewModel.Option option))
			{
				return;
			}
			switch (option.OptionType)
			{
				// Multiple choice toggles between Default and Checked; any other status is left as
				// it is.
				case QuestionType.MultipleChoice:
					{
						switch (option.Status)
						{
							// 该选项从未被勾选，现在勾选它
							case OptionStatus.Default:
								option.Status = OptionStatus.Checked;
								break;
							// 该选项已勾选，现在改为不选
							case OptionStatus.Checked:
								option.Status = OptionStatus.Default;
								break;
						}
						break;
					}

				// Single choice always sets Checked, then passes the option to UpdateOptionStatus.
				case QuestionType.SingleChoice:
					option.Status = OptionStatus.Checked;
					Context.UpdateOptionStatus(option);
					break;

				// Judge options change nothing here and are not logged.
				case QuestionType.TrueOrFalse:
					break;
			}
			// 实时日志接口
			if (option.OptionType == QuestionType.MultipleChoice || option.OptionType == QuestionType.SingleChoice)
			{
				string actionName = "/lesson/live/quizOptionCheck";
				Dictionary<string, string> extraInfo = new Dictionary<string, string>();
				extraInfo.Add("checkOption", option.OptionContent);
				extraInfo.Add("pageId", Context.CurrentPageId.ToString());
				// The chosen indices are joined with commas, so indices 0 and 2 give "0,2".
				extraInfo.Add("selectedOption", string.Join(",", Context.GetChosenOptionIndex()));
                RealTimeLogger.LogEvent(actionName, extraInfo);
			}
			// The answer is stored after every option click, including judge options.
			Context.AddUserAnswerVo();
		}

		#endregion
	}
}
