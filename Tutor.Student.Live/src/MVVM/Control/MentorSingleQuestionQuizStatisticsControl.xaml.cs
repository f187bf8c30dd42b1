/*
 * Gives the single-question statistics panel its load, unload and refresh behaviour on top of the
 * shared mentor quiz view model, and holds the plain team and per-question row types that view
 * model fills. Refresh here calls the report request directly, without the throttle timer.
 */
using System.Collections.ObjectModel;
using System.Windows;
using Tutor.Foundation.Json;
using Tutor.Foundation.Util.Extension;
using Tutor.Logic.API;
using Tutor.Logic.Message;
using Tutor.Logic.Model;
using Tutor.Logic.ViewModel;
using Tutor.UI.Control;

namespace Tutor.Student.MVVM.Control
{
    /// <summary>
    /// Interaction logic for MentorSingleQuestionQuizStatisticsControl.xaml
    /// </summary>
    public partial class MentorSingleQuestionQuizStatisticsControl
    {
        // The mentor quiz view model: it has the three members used here.
        public MentorLiveQuizStatisticsViewModel Context => DataContext as MentorLiveQuizStatisticsViewModel;

        public MentorSingleQuestionQuizStatisticsControl()
        {
			InitializeComponent();
        }

	    private void MentorSingleQuestionQuizStatisticsControl_OnUnloaded(object sender, RoutedEventArgs e)
	    {
			// Stopping the ticks also resets the duration text to 00:00; the throttle timer is not
			// touched here.
			Context?.UnRegAnswerTimer();
	    }
	    private void MentorSingleQuestionQuizStatisticsControl_OnLoaded(object sender, RoutedEventArgs e)
		{
			Context?.RegAnswerTimer();
		}

	    private void NetworkErrorHintControl_OnRefresh(NetworkErrorHintControl obj)
	    {
		    // Bypasses the throttle timer and sends a new report request on every refresh.
		    Context?.UpdateMentorUnifiedQuizStatistics();
	    }
    }
}

namespace Tutor.Student.MVVM.Control
{
	#region Sub view model
	/// <summary>
	/// Rows are replaced rather than edited: the view model rebuilds Teams to change a count.
	/// </summary>
	public class TeamInfos
    {
        public int TeamId { get; set; }

        public string TeamName { get; set; }

        public int SubmitCount { get; set; }

        /// <summary>
        /// Zero when no pushed team proto exists for this team id.
        /// </summary>
        public int OnlineUserCount { get; set; }
    }
    public class MentorLiveQuizAnswerInfo
    {
        public int QuestionId { get; set; }

        public int Ordinal { get; set; }

        public int PageId { get; set; }

        public string CorrectAnswer { get; set; }

        /// <summary>
        /// Starts empty so the view model can add rates directly; it gets one entry for each team
        /// whose report contains this page, in team order.
        /// </summary>
        public ObservableCollection<int> CorrectRate { get; set; } = new ObservableCollection<int>();
    }
    #endregion
}
