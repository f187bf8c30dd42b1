/*
 * Adapts one agenda entry, plus its optional label data, into the texts, visibility, margin,
 * enable state and style that a lesson home page row binds to. The raw phase is first folded into
 * a smaller set of row phases, and every display property branches on that folded phase together
 * with the agenda type. Some properties derive from other properties: LabelMargin and LabelText
 * depend on EnterRoomButtonVisibility, and CommentButtonText depends on the comment flags. Most
 * getters read BasicAgenda without a null check, so BasicAgenda must be set before the view binds.
 */
using Tutor.Foundation.Json;
using Tutor.Foundation.Util;
using Tutor.Logic.Model;
using Tutor.UI.View;
using System;
using System.Linq;
using System.Windows;
using Tutor.Foundation.Util.Extension;

namespace Tutor.Student.MVVM.View
{
	public class LessonHomePageAgendaItem : BaseModel
	{
		private AgendaLabelVo _agendaLabel;
		private AgendaItemVo _basicAgenda;
		private Boolean _commentReady;
		private Boolean _hasComment;
		private String _commentErrorMessage;

		/// <summary>
		/// The derived texts read AgendaLabel, so setting it also raises change notifications for
		/// the four texts that depend on it.
		/// </summary>
		public AgendaLabelVo AgendaLabel { get => _agendaLabel; set { Set(() => AgendaLabel, ref _agendaLabel, value); RaisePropertyChanged("HomeworkButtonText"); RaisePropertyChanged("LabelText"); RaisePropertyChanged("EnterRoomButtonText"); RaisePropertyChanged("ReplayMarkText"); } }
		public AgendaItemVo BasicAgenda { get => _basicAgenda; set => Set(() => BasicAgenda, ref _basicAgenda, value); }
		public Int64 SeekNpt { get; set; }
		/// <summary>
		/// Converts the zero-based agenda ordinal to a one-based display number, so ordinal 0 shows
		/// as 1.
		/// </summary>
		public Int32 Ordinal => BasicAgenda.Ordinal + 1;

		/// <summary>
		/// The row's phase: the names the lessons send read as the row's own.
		/// </summary>
		private EpisodePhase Phase
		{
			get
			{
				// Several raw phases collapse into one row phase. For example, New, Upcoming,
				// Switch, CountDown and TicketStart all become Prepared, and Live becomes Going.
				// Any unlisted phase passes through unchanged.
				switch (BasicAgenda.Phase)
				{
					case EpisodePhase.Replay:
						return EpisodePhase.Review;
					case EpisodePhase.Finished:
						return EpisodePhase.Checked;
					case EpisodePhase.New:
					case EpisodePhase.Upcoming:
					case EpisodePhase.Switch:
					case EpisodePhase.CountDown:
					case EpisodePhase.TicketStart:
						return EpisodePhase.Prepared;
					case EpisodePhase.RoomAvailable:
					case EpisodePhase.RoomOpened:
						return EpisodePhase.Ready;
					case EpisodePhase.Live:
						return EpisodePhase.Going;
					default:
						return BasicAgenda.Phase;
				}
			}
		}

		#region UI Display

		public string ReplayMarkText
		{
			get
			{
				// The mark link appears only for a reviewed, non-exam, non-1V1 row whose replay is
				// ready. For example, a mark count of 3 yields "3个标记 >", and a count of 0 yields
				// the no-marks text.
				if (Phase != EpisodePhase.Review || BasicAgenda.Type == AgendaType.EXAM || BasicAgenda.Category.Is1V1() || !BasicAgenda.ReplayReady)
				{
					return String.Empty;
				}

				return BasicAgenda.ReplayMarkCount != 0 ? String.Format("{0}个标记 >", BasicAgenda.ReplayMarkCount) : "暂无标记 >";
			}
		}

		public String HomeworkButtonText
		{
			get
			{
				String statusDescription = String.Empty;

				// Rows without student homework show no homework button.
				if (AgendaLabel?.StudentHomework == null)
				{
					return String.Empty;
				}

				// Before the Review or Checked phase, the plain homework text is shown whatever
				// the status.
				if (Phase != EpisodePhase.Review && Phase != EpisodePhase.Checked)
				{
					return "课后作业 >";
				}

				// Form-type homework always shows the answer-sheet text, whatever its status.
				if (BasicAgenda.HomeworkType == HomeworkType.Form)
					return "课后作业（答题卡作答）";

				// Pending returns the plain text. Invalid, and any status not listed here, leaves
				// the description empty, which produces "课后作业（）>".
				switch (AgendaLabel.StudentHomework.Status)
				{
					case HomeworkStatus.Pending:
						return "课后作业 >";
					case HomeworkStatus.NotStarted:
						statusDescription = "未做过";
						break;
					case HomeworkStatus.Submitted:
						statusDescription = "已完成";
						break;
					case HomeworkStatus.Completed:
						statusDescription = "已批改";
						break;
					case HomeworkStatus.Invalid:
						break;
				}

				return String.Format("课后作业（{0}）>", statusDescription);
			}
		}

		public String EnterRoomButtonText
		{
			get
			{
				if (BasicAgenda == null)
				{
					return String.Empty;
				}

				// Exam rows are handled before the phase switch. An existing report takes
				// precedence, and otherwise the text depends on whether the exam is in review.
				if (BasicAgenda.Type == AgendaType.EXAM)
				{
					if (AgendaLabel != null && AgendaLabel.UserJamReportCreated)
					{
						return "查看报告";
					}
					else
					{
						return Phase == EpisodePhase.Review ? "考试" : "进入考场";
					}
				}

				switch (Phase)
				{
					case EpisodePhase.Prepared:
					case EpisodePhase.Ready:
					case EpisodePhase.Going:
						return "进入教室";
					case EpisodePhase.Review:
					case EpisodePhase.Checked:
						return "课程回放";
					default:
						return String.Empty;
				}
			}
		}

		public Visibility EnterRoomButtonVisibility
		{
			get
			{
				// The button collapses only for an episode-type row that is in review but has no
				// replay ready.
				if (BasicAgenda.Type.IsEpisode() && Phase == EpisodePhase.Review && !BasicAgenda.ReplayReady)
				{
					return Visibility.Collapsed;
				}

				return Visibility.Visible;
			}
		}

		public Thickness LabelMargin
		{
			get
			{
				// The label gets a top margin of 6 only when the button is shown above it.
				if (EnterRoomButtonVisibility == Visibility.Collapsed)
				{
					return new Thickness(0, 0, 0, 0);
				}
				else
				{
					return new Thickness(0, 6, 0, 0);
				}
			}
		}

		public String LabelText
		{
			get
			{
				// A collapsed button means no replay is available, and that message overrides
				// every other label.
				if (EnterRoomButtonVisibility == Visibility.Collapsed)
				{
					return "暂无课程回放";
				}

				// Order matters here. For a non-1V1 episode in review, a missing "read" label
				// shows the unwatched text before the watch progress is considered. Progress is
				// shown only when the stored progress belongs to this agenda id.
				if (BasicAgenda.Type.IsEpisode() && Phase == EpisodePhase.Review && !BasicAgenda.Category.Is1V1() && AgendaLabel != null && !AgendaLabel.Labels.Contains("read"))
				{
					return "未看过";
				}
				else if (BasicAgenda.Type.IsEpisode() && Phase == EpisodePhase.Review && AgendaLabel?.ReplayProgress?.EpisodeId == BasicAgenda.Id)
				{
					return String.Format("已观看至{0}%", AgendaLabel.ReplayProgress.Progress.ToPercentage());
				}
				else if (BasicAgenda.Type == AgendaType.EXAM && Phase == EpisodePhase.Review)
				{
					if (AgendaLabel != null)
					{
						if (AgendaLabel.UserJamReportCreated)
						{
							return "已批改";
						}
						else if (AgendaLabel.Labels.Contains("readJam"))
						{
							// An exam that has been viewed but has no report shows no label.
							return null;
						}
					}

					return "未做过";
				}

				return null;
			}
		}

		/// <summary>
		/// 判断进入教室按钮是否可用
		/// </summary>
		public Boolean EnterRoomButtonEnable
		{
			get
			{
				if (BasicAgenda == null)
				{
					return false;
				}

				// Exam rows are always enabled, whatever their phase.
				if (BasicAgenda.Type == AgendaType.EXAM)
				{
					return true;
				}

				// In review, the button is enabled only once the replay is ready. Checked rows are
				// disabled, and unlisted phases are enabled.
				switch (Phase)
				{
					case EpisodePhase.Prepared:
					case EpisodePhase.Ready:
					case EpisodePhase.Going:
						return true;
					case EpisodePhase.Review:
						return BasicAgenda.ReplayReady;
					case EpisodePhase.Checked:
						return false;
					default:
						return true;
				}
			}
		}

		public Object EnterRoomButtonStyle
		{
			get
			{
				EpisodePhase phase = Phase;
				// The style dictionary is loaded from the pack URI on every read of this property.
				ResourceHelper resourceHelper = ResourceHelper.FromResourceDictionary(new ResourceDictionary() { Source = new Uri("pack://application:,,,/Tutor.Student.Live;component/Resource/Style/TutorStudentCommonStyle.xaml") }, "TutorStudentCommonStyle");
				DateTime endTime = BasicAgenda.EndTime;
				switch (phase)
				{
					case EpisodePhase.Prepared:
						return resourceHelper.GetResource("CannotEnterButtonStyle");
					case EpisodePhase.Ready:
					case EpisodePhase.Going:
						return resourceHelper.GetResource("EnterLiveRoomButtonStyle");
					case EpisodePhase.Review:
						return resourceHelper.GetResource("EnterReplayRoomButtonStyle");
					default:
						{
							// For phases outside the switch, the row uses the live style until the
							// agenda's end time and the replay style afterwards.
							if (TimeManager.Now < endTime)
							{
								return resourceHelper.GetResource("EnterLiveRoomButtonStyle");
							}
							return resourceHelper.GetResource("EnterReplayRoomButtonStyle");
						}
				}

			}
		}

		public String TimeString
		{
			get
			{
				DateTime startTime = BasicAgenda.StartTime;
				DateTime endTime = BasicAgenda.EndTime;
				return DateUtil.DurationTimeStringWithToTime(startTime, endTime);
			}
		}

		public String CommentButtonText
		{
			get
			{
				// The checks run in order. The row shows nothing until comment data is ready,
				// before the start time, or for non-episode rows. After that, an existing comment
				// wins over qualification.
				if (!CommentReady)
				{
					return String.Empty;
				}

				if (TimeManager.Now < BasicAgenda.StartTime)
				{
					return String.Empty;
				}

				if (!BasicAgenda.Type.IsEpisode())
				{
					return String.Empty;
				}

				if (HasComment)
				{
					return "已评价 >";
				}

				if (CommentQualification)
				{
					return "评价 >";
				}

				return "评价已关闭";
			}
		}

		#endregion


		#region Properties that DataContract

		public Boolean CommentReady { get => _commentReady; set => Set(() => CommentReady, ref _commentReady, value); }
		public Boolean HasComment { get => _hasComment; set { Set(() => HasComment, ref _hasComment, value); RaisePropertyChanged("CommentButtonText"); } }
		public Boolean SupportTag { get; set; }
		/// <summary>
		/// Defaults to true, so the comment text offers commenting until qualification is
		/// explicitly turned off.
		/// </summary>
		private Boolean _commentQualification = true;
		public Boolean CommentQualification
		{
			get => _commentQualification;
			set
			{
				Set(() => CommentQualification, ref _commentQualification, value);
				RaisePropertyChanged("CommentButtonText");
			}
		}
		public String CommentErrorMessage { get => _commentErrorMessage; set => Set(() => CommentErrorMessage, ref _commentErrorMessage, value); }

		#endregion
	}
}
