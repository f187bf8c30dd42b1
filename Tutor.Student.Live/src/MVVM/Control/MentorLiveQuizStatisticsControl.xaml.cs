/*
 * Converts team and quiz numbers into brushes, rank-change icons, font weights and column widths,
 * and drives a statistics panel that fetches a mentor's quiz report and shows up to six teams with
 * per-question correct rates. The control forwards its Loaded, Unloaded and refresh events to the
 * view model, which starts or stops a one-second duration display and a throttle timer that
 * re-runs the report request. Each report reply clears and refills Teams, AvgCorrectRate and
 * QuestionAnswers on the UI thread, and the reply's start time feeds the elapsed-time text. Online
 * counts come from separately pushed team protos, which are merged into Teams by id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;
using Tutor.Foundation.Const;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto.LargeProto;
using Tutor.Foundation.Convert;
using Tutor.Foundation.Util.Extension;
using Tutor.Foundation.Util;
using Tutor.Foundation.Service;
using Tutor.Logic.Message;
using Tutor.Logic.Model;
using Tutor.Logic.ViewModel;
using Tutor.Logic.API;
using Tutor.UI.Control;
using Tutor.Student.MVVM.Interface;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace Tutor.Student.MVVM.Control
{
	[ValueConversion(typeof(int), typeof(Brush))]
	public class TeamRankProgressColorConverter : TeamRankConverterBase
	{
		private static readonly Brush NonMyTeamBackground;
		private static readonly Brush MyTeamBackground;

		static TeamRankProgressColorConverter()
		{
			// Both brushes are static and shared by every binding, so each is frozen; a frozen
			// Freezable is read-only and usable from any thread.
			NonMyTeamBackground = new LinearGradientBrush(Color.FromRgb(174, 218, 93), Color.FromRgb(40, 196, 146), new Point(1, 0), new Point(0, 1));
			NonMyTeamBackground.Freeze();
			MyTeamBackground = new LinearGradientBrush(Color.FromRgb(255, 236, 105), Color.FromRgb(255, 186, 81), new Point(1, 0), new Point(0, 1));
			MyTeamBackground.Freeze();
		}

		public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// The bound value must be a boxed int; IsMyTeam, from the base class, picks which of
			// the two shared brushes is returned.
			return !IsMyTeam((int)value) ? NonMyTeamBackground : MyTeamBackground;
		}
	}
	
	public class TeamScoreRankDeltaImageConverter : OneWayValueConverterBase
	{
		private static readonly string Ascend;
		private static readonly string Descend;
		private static readonly string None;

		static TeamScoreRankDeltaImageConverter()
		{
			// Pack URIs resolve to image resources compiled into the Tutor.Student.Live assembly.
			Ascend = "pack://application:,,,/Tutor.Student.Live;component/Resource/Image/team.score.delta.ascend.png";
			Descend = "pack://application:,,,/Tutor.Student.Live;component/Resource/Image/team.score.delta.descend.png";
			None = "pack://application:,,,/Tutor.Student.Live;component/Resource/Image/team.score.delta.none.png";
		}

		public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// A null binding yields an empty string rather than any icon URI.
			if (value == null)
			{
				return string.Empty;
			}
			// Sign alone picks the icon: for example 2 gives Ascend, -1 gives Descend and 0 gives
			// None.
			int delta = (int)value;
			if (delta > 0)
			{
				return Ascend;
			}
			if (delta < 0)
			{
				return Descend;
			}
			return None;
		}
	}
	
	[ValueConversion(typeof(int), typeof(FontWeight))]
	public class TeamRankFontWeightConverter : OneWayValueConverterBase
	{
		public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Any value below 4, including zero and negatives, gets Normal; for example 3 is
			// Normal and 4 is Light.
			if ((int)value < 4)
			{
				return FontWeights.Normal;
			}
			return FontWeights.Light;
		}
	}
}

namespace Tutor.Student.MVVM.Control
{
	/// <summary>
	/// Interaction logic for MentorLiveQuizStatisticsControl.xaml
	/// </summary>
	public partial class MentorLiveQuizStatisticsControl
	{
		public MentorLiveQuizStatisticsViewModel Context => DataContext as MentorLiveQuizStatisticsViewModel;

		public MentorLiveQuizStatisticsControl()
		{
			InitializeComponent();
		}

		private void MentorLiveQuizStatisticsControl_OnLoaded(object sender, RoutedEventArgs e)
		{
			// Starts the one-second duration ticks; the panel's visible flag may already be set
			// from before this load, so the throttle timer and first fetch are restarted here too.
			Context?.RegAnswerTimer();
			if (Context?.ShowMentorContinuousQuizStatistics == true)
			{
				Context.ShowStatistics();
			}
		}

		private void MentorLiveQuizStatisticsControl_OnUnloaded(object sender, RoutedEventArgs e)
		{
			// Order matters here: stop the duration ticks (which also resets the text to 00:00),
			// then stop the throttle timer through CleanUp, then run the base Cleanup.
			Context?.UnRegAnswerTimer();
			this.Context?.CleanUp();
			this.Context?.Cleanup();
		}

		private void NetworkErrorHintControl_OnRefresh(NetworkErrorHintControl obj)
		{
			this.UpdateStatistics();
		}

		public void UpdateStatistics()
		{
			// Refresh goes through the throttle timer instead of calling the request directly, so
			// rapid clicks are folded together.
			Context?.NeedUpdateStatistics();
		}
	}
}

namespace Tutor.Student.MVVM.Control
{
	public class MentorLiveQuizStatisticsViewModel : TutorViewModelBase
	{
		private readonly IEpisodeService _episodeService;
		private readonly ITeamService _teamService;
		private readonly IKeynoteAware _keynoteAware;
		/// <summary>
		/// Team ids are captured once in the constructor and sent with every report request; a null
		/// service or null team list gives an empty list.
		/// </summary>
		private readonly List<int> _teamIds;
		private long _startTime;
		/// <summary>
		/// Runs UpdateMentorUnifiedQuizStatistics when work is requested; both the success and
		/// error handlers call FinishWork to end each round.
		/// </summary>
		private readonly ThrottleTimer _throttleTimer;

		public long QuizId { get; private set; }

		private bool _showMentorContinuousQuizStatistics;
		private string _durationTime;
		private string _title;
		/// <summary>
		/// Latest pushed team proto per team id; it outlives Reset and every report refresh, so
		/// online counts survive a reload.
		/// </summary>
		private readonly List<TeamInfoProto> _teamInfos = new List<TeamInfoProto>();

		private ObservableCollection<TeamInfos> _teams = new ObservableCollection<TeamInfos>();

		private bool _isNetworkError;
		private ObservableCollection<MentorLiveQuizAnswerInfo> _questionAnswers = new ObservableCollection<MentorLiveQuizAnswerInfo>();
		private ObservableCollection<int> _avgCorrectRate = new ObservableCollection<int>();

		public MentorLiveQuizStatisticsViewModel(IEpisodeService episodeService, ITeamService teamService, IKeynoteAware keynoteAware)
		{
			_episodeService = episodeService;
			_teamService = teamService;
			_keynoteAware = keynoteAware;
			if (_teamService == null || _teamService.Teams == null)
			{
				_teamIds = new List<int>();
			}
			else
			{
				_teamIds = _teamService.Teams.Select(t => t.TeamId).ToList();
			}
			_throttleTimer = new ThrottleTimer(1000L, UpdateMentorUnifiedQuizStatistics);
		}

		public void CleanUp()
		{
			_throttleTimer.StopTimer();
		}

		public void NeedUpdateStatistics()
		{
			_throttleTimer.NeedDoWork();
		}

		public bool ShowMentorContinuousQuizStatistics
		{
			get { return _showMentorContinuousQuizStatistics; }
			set { Set(() => ShowMentorContinuousQuizStatistics, ref _showMentorContinuousQuizStatistics, value); }
		}

		public string DurationTime
		{
			get { return _durationTime; }
			set { Set(() => DurationTime, ref _durationTime, value); }
		}

		public string Title
		{
			get { return _title; }
			set { Set(() => Title, ref _title, value); }
		}

		public ObservableCollection<TeamInfos> Teams
		{
			get { return _teams; }
			set { Set(() => Teams, ref _teams, value); }
		}

		public ObservableCollection<MentorLiveQuizAnswerInfo> QuestionAnswers
		{
			get { return _questionAnswers; }
			set { Set(() => QuestionAnswers, ref _questionAnswers, value); }
		}

		public ObservableCollection<int> AvgCorrectRate
		{
			get { return _avgCorrectRate; }
			set { Set(() => AvgCorrectRate, ref _avgCorrectRate, value); }
		}

		public bool IsNetworkError
		{
			get { return _isNetworkError; }
			set { Set(() => IsNetworkError, ref _isNetworkError, value); }
		}
		public void UpdateTeamOnlineUserCount(TeamInfoProto teamInfo)
		{
			var info = this._teamInfos.Find(t => t.TeamId == teamInfo.TeamId);
			if (info == null)
			{
				// An existing proto for the same team is removed and the new one appended, so at
				// most one entry per team id is kept.
				_teamInfos.Add(teamInfo);
			}
			else
			{
				_teamInfos.Remove(info);
				_teamInfos.Add(teamInfo);
			}

			// Only teams already in Teams are rebuilt; a pushed team that is not in the current
			// report is stored but not shown until the next report.
			var teamItems = Teams.ToList();
			Teams.Clear();
			foreach (var teamItem in teamItems)
			{
				// NOTE: Items in Teams are immutable, how-ever we need to update item in Teams. Thus we clear the items and regenerate them.
				Teams.Add(new TeamInfos()
				{
					TeamId = teamItem.TeamId,
					TeamName = teamItem.TeamName,
					SubmitCount = teamItem.SubmitCount,
					OnlineUserCount = this._teamInfos.Find(t => t.TeamId == teamItem.TeamId)?.StudentCountOnline ?? 0
				});
			}
		}

		public void Reset(long quizId, bool show)
		{
			QuizId = quizId;
			// Emptying Teams makes the next ShowStatistics fetch at once instead of waiting on the
			// throttle timer.
			Teams.Clear();

			// Entry and None share one title, Exit gets another; any other value leaves Title as
			// it was.
			switch (_keynoteAware.ContinousQuizType)
			{
				case ContinuousQuizType.Entry:
				case ContinuousQuizType.None:
					Title = "进门测小结";
					break;
				case ContinuousQuizType.Exit:
					Title = "出门测小结";
					break;
			}

			if (show)
			{
				ShowStatistics();
			}
		}

		public void ShowStatistics()
		{
			_throttleTimer.StartTimer();
			ShowMentorContinuousQuizStatistics = true;
			// An immediate fetch happens only when nothing is shown yet; otherwise refreshes wait
			// for the throttle timer.
			if (this.Teams.Count <= 0)
			{
				this.UpdateMentorUnifiedQuizStatistics();
			}
		}

		public void HideMentorStatistics()
		{
			_throttleTimer.StopTimer();
			ShowMentorContinuousQuizStatistics = false;
		}

		public void UpdateMentorUnifiedQuizStatistics()
		{
			// Assumes EpisodeDetail is present; the request carries episode id, the current QuizId
			// and the team ids captured at construction.
			var api = new GetMentorUnifiedQuizReportApi(_episodeService.EpisodeDetail.Id, QuizId, _teamIds);
			api.CompleteHandler = this.OnGetUnifiedQuizComplete;
			api.ErrorHandler = this.OnGetReportError;

			var request = api;
			// The request is registered before it starts, so a later cleanup of the view model can
			// reach it.
			this.AddToCleanupList(request);
			request.StartRequest();
		}

		public void RegAnswerTimer()
		{
			TimerCenter.AddOneSecondElapsedHandler(UpdateAnswerTime);
		}

		public void UnRegAnswerTimer()
		{
			TimerCenter.RemoveOneSecondElapsedHandler(UpdateAnswerTime);
			DurationTime = "00:00";
		}

		private void OnGetUnifiedQuizComplete(MentorQuizReportVo report)
		{
			// FinishWork runs on the callback thread before the UI work is queued, so the throttle
			// timer may schedule the next round right away.
			this._throttleTimer.FinishWork();

			UIHelper.RunInUIThread(() =>
			{
				// Setting a non-zero start time is what lets UpdateAnswerTime begin showing
				// elapsed time.
				this._startTime = report.StartTime;

				this.AvgCorrectRate.Clear();
				this.Teams.Clear();
				this.QuestionAnswers.Clear();
				
				this.IsNetworkError = false;

				var items = 0;
				foreach (var teamReport in report.TeamSummaryReports)
				{
					// The check comes before the increment, so teams at items 0 through 5 pass and
					// the seventh breaks: at most six teams are shown.
					if (items > 5)
					{
						break;
					}

					items++;

					this.Teams.Add(new TeamInfos()
					{
						TeamId = teamReport.TeamId,
						TeamName = teamReport.TeamName,
						SubmitCount = teamReport.SubmittedUserCount,
						OnlineUserCount = this._teamInfos.Find(t => t.TeamId == teamReport.TeamId)?.StudentCountOnline ?? 0
					});
					// AvgCorrectRate is filled in the same order as Teams, so index i in both
					// refers to the same team.
					this.AvgCorrectRate.Add(teamReport.AvgCorrectRate.ToPercentage());

					foreach (var stat in teamReport.TeamQuizQuestionStats)
					{
						// Questions are grouped by PageId across teams; a page seen again appends
						// this team's rate to the existing entry's CorrectRate list.
						if (this.QuestionAnswers.Any(q => q.PageId == stat.PageId))
						{
							this.QuestionAnswers.FirstOrDefault(q => q.PageId == stat.PageId).CorrectRate.Add(stat.CorrectRatio.ToPercentage());
						}
						else
						{
							// Ordinal is 1-based in order of first appearance; for example the
							// third new page gets 3. Order questions join the first correct-answer
							// entry with "/", other types concatenate formatted option indexes.
							var info = new MentorLiveQuizAnswerInfo
							{
								CorrectAnswer = stat.QuestionType == QuestionType.Order
									? string.Join("/", stat.CorrectAnswer.CorrectAnswers[0])
									: FormateAnswer(stat.CorrectAnswer, stat.QuestionType),
								PageId = stat.PageId,
								Ordinal = this.QuestionAnswers.Count + 1
							};
							info.CorrectRate.Add(stat.CorrectRatio.ToPercentage());
							this.QuestionAnswers.Add(info);
						}
					}
				}
			});
		}

		private void OnGetReportError(ApiErrorMessage msg)
		{
			this._throttleTimer.FinishWork();

			UIHelper.RunInUIThread(() =>
			{
				// Once results are on screen, a failed refresh keeps them and does not show the
				// error hint.
				if (this.Teams.Count > 0)
				{
					// There already have results, ignore network error.
					return;
				}

				this.IsNetworkError = true;
			});
		}

		private string FormattedAnswerTimeString(long timeDiff)
		{
			// Takes milliseconds: 125000 gives "02:05"; D2 only sets a minimum width, so 6000000
			// gives "100:00".
			return $"{(int)(timeDiff / 1000 / 60):D2}:{(int)(timeDiff / 1000 % 60):D2}";
		}

		private void UpdateAnswerTime(object source, System.Timers.ElapsedEventArgs elapsedEventArgs)
		{
			long milliseconds = TimeManager.UtcNowMillisecond;
			// Before the first report _startTime is 0, and a clock behind the start time skips the
			// update; in both cases the last shown text stays.
			if (milliseconds >= _startTime && _startTime != 0L)
			{
				long diff = (milliseconds - _startTime);
				DurationTime = FormattedAnswerTimeString(diff);
			}
		}

		private string FormateAnswer(CorrectAnswerVo answer, QuestionType type)
		{
			// Each correct option index is formatted by QuestionHelper and the pieces are joined
			// with no separator.
			var answerArr = answer.CorrectOptionIndexes.Select(s => QuestionHelper.FormatAnswer(s, type)).ToArray();
			return String.Join(string.Empty, answerArr);
		}

		private string FormateAnswer(ChoiceAnswerVo choice, QuestionType type)
		{
			// Same formatting as the overload above, applied to a chosen answer's options.
			string[] answerArr = choice.AnswerChoice.Select(s => QuestionHelper.FormatAnswer(s, type)).ToArray();
			return String.Join(string.Empty, answerArr);
		}
	}

	#region Converter
	public class MentorLiveQuizControlWidthConverter : OneWayMultiValueConverterBase
	{
		public override object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			double totalWidth = (double)values[0];
			var count = (int)values[1];

			// Splits the total width evenly among the items; for example 600 over 3 gives 200, and
			// a count of zero or less gives 0.
			return count > 0 ? totalWidth / count : 0;
		}
	}
	#endregion
}
