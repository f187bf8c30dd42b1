/*
 * Extends the team rank base with two flags for ratio-style rank views, marking a committed score
 * and a score-update animation; this class never sets them itself.
 */
using Tutor.Logic.ViewModel;
using Tutor.Student.Model;

namespace Tutor.Student.MVVM.SubViewModel
{
    public class TeamRankRatioSubViewModelBase<T> : TeamRankSubViewModelBase<T>
        where T : IRoomPageModel
    {
        public TeamRankRatioSubViewModelBase(IDataModelProvider<T> provider) : base(provider)
        {
        }

        private bool _scoreCommitted;

        public bool ScoreCommitted
        {
            get => _scoreCommitted;
            set => Set(() => ScoreCommitted, ref _scoreCommitted, value);
        }

        private bool _showScoreUpdatedAnimation;

        public bool ShowScoreUpdatedAnimation
        {
            get => _showScoreUpdatedAnimation;
            set => Set(() => ShowScoreUpdatedAnimation, ref _showScoreUpdatedAnimation, value);
        }
    }
}
