/*
 * Turns one student homework into the display strings of a homework list row. The constructor
 * formats the question count and the status label once from the homework, so later changes to the
 * Homework object do not update either string. Form-type homework always gets the answer-sheet
 * label. For other types the status chooses the label, and unlisted statuses leave it empty.
 */
using Tutor.Foundation.Json;
using Tutor.Foundation.Util.Extension;
using Tutor.Logic.Model;
using System;

namespace Tutor.Student.MVVM.View
{
	public class LessonHomePageHomeworkListItem : BaseModel
	{
		private StudentHomework _homework;
		private String _questionCount;
		private String _status;

		/// <summary>
		/// 作业条目
		/// </summary>
		public StudentHomework Homework { get => _homework; set => Set(() => Homework, ref _homework, value); }

		public LessonHomePageHomeworkListItem(StudentHomework homework)
		{
			Homework = homework;
			QuestionCount = string.Format("共 {0} 道题", homework.QuestionCount);
			String statusString = String.Empty;
			if (homework.Type == HomeworkType.Form)
				statusString = "答题卡作答";
			else
			switch (homework.Status)
			{
				case HomeworkStatus.NotStarted:
					statusString = "待完成 >";
					break;
				case HomeworkStatus.Submitted:
					statusString = "待批改 >";
					break;
				case HomeworkStatus.Completed:
					// A completed homework shows its score when the score is positive. A score of
					// 0 or less falls back to the correct-ratio text, which divides the ratio by
					// 100 before formatting it.
					if (homework.Score > 0)
					{
						statusString = string.Format("{0}分 >", homework.Score);
					}
					else
					{
						statusString = string.Format("正确率 {0}% >", (homework.CorrectRatio / 100).ToPercentage());
					}
					break;
			}
			Status = statusString;
		}

		/// <summary>
		/// 作业问题数
		/// </summary>
		public String QuestionCount { get => _questionCount; set => Set(() => QuestionCount, ref _questionCount, value); }

		/// <summary>
		/// 作业状态
		/// </summary>
		public String Status { get => _status; set => Set(() => Status, ref _status, value); }
	}
}
