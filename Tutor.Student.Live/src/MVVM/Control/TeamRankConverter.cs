/*
 * Value converters that map a team id to a brush, using one colour when the id belongs to the
 * current user's team and another otherwise. All three share IsMyTeam from the base class, which
 * looks up the team and episode services from the container on each call. Each converter keeps two
 * frozen brushes built once in its static constructor.
 */
namespace Tutor.Student.MVVM.Control
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using System.Windows.Media;
    using Foundation.Convert;
    using Foundation.Service;
    using Logic.Ioc;

    public abstract class TeamRankConverterBase : OneWayValueConverterBase
    {
        #region Service

        /// <summary>
        /// Resolved on every access rather than cached, so each conversion sees whatever instance
        /// the container returns at that moment.
        /// </summary>
        private static ITeamService TeamService => SafeIocContainer.GetInstance<ITeamService>();

        private static IEpisodeService EpisodeService => SafeIocContainer.GetInstance<IEpisodeService>();

        #endregion

        /// <summary>
        /// For a student room key, the id is matched against every team in Teams, so Teams with ids
        /// 3 and 5 make both 3 and 5 count as mine. For any other user type, or when the episode
        /// service is absent, only Team's id is compared. A missing team service, list or team
        /// yields false.
        /// </summary>
        protected static bool IsMyTeam(int teamId)
        {
            if (EpisodeService?.EpisodeDetail.RoomKey?.UserType == Foundation.Json.UserType.Student)
            {
                if (TeamService?.Teams != null)
                {
                    foreach (var team in TeamService.Teams)
                    {
                        if (team.TeamId == teamId)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            return TeamService?.Team?.TeamId == teamId;
        }
    }

    [ValueConversion(typeof(int), typeof(Brush))]
    public class TeamRankBackgroundConverter : TeamRankConverterBase
    {
        private static readonly SolidColorBrush NonMyTeamBackground;
        private static readonly SolidColorBrush MyTeamBackground;

        static TeamRankBackgroundConverter()
        {
            // Frozen brushes are read-only and can be shared by every binding and across threads.
            NonMyTeamBackground = new SolidColorBrush(Colors.Transparent);
            NonMyTeamBackground.Freeze();
            MyTeamBackground = new SolidColorBrush(Color.FromRgb(255, 249, 236)); //"#FFF9EC"
            MyTeamBackground.Freeze();
        }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing to int means the bound value must be a boxed int; any other type throws
            // InvalidCastException.
            return IsMyTeam((int) value) ? MyTeamBackground : NonMyTeamBackground;
        }
    }

    [ValueConversion(typeof(int), typeof(Brush))]
    public class TeamRankTitleColorConverter : TeamRankConverterBase
    {
        private static readonly SolidColorBrush NonMyTeamBackground;
        private static readonly SolidColorBrush MyTeamBackground;

        static TeamRankTitleColorConverter()
        {
            NonMyTeamBackground = new SolidColorBrush(Color.FromRgb(102, 102, 102)); //#666666
            NonMyTeamBackground.Freeze();
            // The same orange as the ratio converter's own-team brush; other teams' titles are
            // grey.
            MyTeamBackground = new SolidColorBrush(Color.FromRgb(255, 116, 0)); //#FF7400
            MyTeamBackground.Freeze();
        }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return IsMyTeam((int) value) ? MyTeamBackground : NonMyTeamBackground;
        }
    }

    [ValueConversion(typeof(int), typeof(Brush))]
    public class TeamRankRatioColorConverter : TeamRankConverterBase
    {
        private static readonly SolidColorBrush NonMyTeamBackground;
        private static readonly SolidColorBrush MyTeamBackground;

        static TeamRankRatioColorConverter()
        {
            NonMyTeamBackground = new SolidColorBrush(Color.FromRgb(51, 51, 51));
            NonMyTeamBackground.Freeze();
            MyTeamBackground = new SolidColorBrush(Color.FromRgb(255, 116, 0)); //#FF7400
            MyTeamBackground.Freeze();
        }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return IsMyTeam((int) value) ? MyTeamBackground : NonMyTeamBackground;
        }
    }
}
