/*
 * Holds the team rank control and three one-way converters that turn a team id into a brush,
 * depending on whether the id belongs to the current user's team. All three converters share
 * TeamRankConverterBase.IsMyTeam, which resolves the team and episode services from
 * SafeIocContainer on each call. Each converter builds its two brushes once in a static
 * constructor and freezes them, so every binding shares the same instances.
 */
using Tutor.Foundation.Util;
using Tutor.Logic.Ioc;
using System;
using Tutor.Foundation.Service;
using System.Windows.Data;
using System.Windows.Media;
using Tutor.Foundation.Convert;
using Tutor.Foundation.Json;
using Tutor.UI;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Tutor.Logic.ViewModel;
using Tutor.Student.MVVM.SubViewModel;

namespace Tutor.Student.MVVM.Control
{
    public partial class LargeTeamRankControl
    {
        public LargeTeamRankControl()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// 对于TeamRankBackConverter、TeamRankTitleColorConverter、TeamRankRatioColorConverter需要检测当前的团队是否为本人的团队，共用
    /// </summary>
    public abstract class TeamRankConverterBase : OneWayValueConverterBase
    {
        /// <summary>
        /// Resolved on every access rather than cached; the callers use null-conditional access
        /// when they read it.
        /// </summary>
        private static ITeamService TeamService
        {
            get
            {
                return SafeIocContainer.GetInstance<ITeamService>();
            }
        }

        private static IEpisodeService EpisodeService
        {
            get
            {
                return SafeIocContainer.GetInstance<IEpisodeService>();
            }
        }

        /// <summary>
        /// For an assistant user, any team listed in TeamService.Teams counts as theirs, and a null
        /// list gives false. For every other user, only the id of TeamService.Team matches. A null
        /// service or team makes the left side null, which never equals an int, so the result is
        /// false. A null EpisodeService also takes this second path.
        /// </summary>
        protected static bool IsMyTeam(int teamId)
        {
            if (EpisodeService?.EpisodeDetail.RoomKey?.UserType == UserType.Assistant)
            {
                if (TeamService?.Teams != null)
                    foreach (var team in TeamService.Teams)
                    {
                        if (team.TeamId == teamId)
                        {
                            return true;
                        }
                    }
                return false;
            }
            return (TeamService?.Team?.TeamId == teamId);
        }
    }

    /// <summary>
    /// 转化TeamRank背景色
    /// </summary>
    [ValueConversion(typeof(int),typeof(Brush))]
    public class TeamRankBackgroundConverter : TeamRankConverterBase
    {
        private static readonly SolidColorBrush NonMyTeamBackground;

        private static readonly SolidColorBrush MyTeamBackground;

        static TeamRankBackgroundConverter()
        {
            NonMyTeamBackground = new SolidColorBrush(Colors.Transparent);
            // Freezing makes the brush immutable, which lets one static instance be shared by all
            // bindings and used from any thread.
            NonMyTeamBackground.Freeze();
            MyTeamBackground = new SolidColorBrush(Color.FromRgb(255, 249, 236));
            MyTeamBackground.Freeze();
        }

        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed int; the unboxing cast throws for null or any other type.
            if (!IsMyTeam((int) value))
            {
                return NonMyTeamBackground;
            }
            return MyTeamBackground;
        }
    }

    /// <summary>
    /// 转化TeamRank Title文字颜色
    /// </summary>
    [ValueConversion(typeof(int), typeof(Brush))]
    public class TeamRankTitleColorConverter : TeamRankConverterBase
    {
        private static readonly SolidColorBrush NonMyTeamBackground;

        private static readonly SolidColorBrush MyTeamBackground;

        static TeamRankTitleColorConverter()
        {
            // The title and ratio converters use the same colour for the user's team and differ
            // only in the colour for other teams.
            NonMyTeamBackground = new SolidColorBrush(Color.FromRgb(102, 102, 102));
            NonMyTeamBackground.Freeze();
            MyTeamBackground = new SolidColorBrush(Color.FromRgb(255, 116, 0));
            MyTeamBackground.Freeze();
        }

        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!IsMyTeam((int)value))
            {
                return NonMyTeamBackground;
            }
            return MyTeamBackground;
        }
    }

    /// <summary>
    /// 转化TeamRank Ratio文字颜色
    /// </summary>
    [ValueConversion(typeof(int), typeof(Brush))]
    public class TeamRankRatioColorConverter : TeamRankConverterBase
    {
        private static readonly SolidColorBrush NonMyTeamBackground;

        private static readonly SolidColorBrush MyTeamBackground;

        static TeamRankRatioColorConverter()
        {
            NonMyTeamBackground = new SolidColorBrush(Color.FromRgb(51, 51, 51));
            NonMyTeamBackground.Freeze();
            MyTeamBackground = new SolidColorBrush(Color.FromRgb(255, 116, 0));
            MyTeamBackground.Freeze();
        }

        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!IsMyTeam((int)value))
            {
                return NonMyTeamBackground;
            }
            return MyTeamBackground;
        }
    }
}
