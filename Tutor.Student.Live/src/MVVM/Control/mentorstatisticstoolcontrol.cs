/*
 * Sizes the tabs of the mentor statistics tab control and reacts when a tab is selected. The
 * multi-value converter gives each MentorToolSubViewModel tab a fixed 50 and gives other tabs most
 * of the width left after 50 per team. The control sends a persistent-scroll message when the
 * selection lands on index Teams.Count.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Tutor.Student.MVVM.SubViewModel;

namespace Tutor.Student.MVVM.Control
{
    using Foundation.Convert;
    using Foundation.Json;
    using GalaSoft.MvvmLight.Messaging;
    using UserControl = System.Windows.Controls.UserControl;

    public class MentorStatisticsToolTabHeaderSizeConverter : OneWayMultiValueConverterBase
    {
        /// <summary>
        /// values are read by position: [0] is the tab's item, [1] is the total width parsed from
        /// its string form, and [2] is the TabControl whose DataContext supplies Teams. For
        /// example, a width of 800 with 3 teams gives (800 - 3 * 50) * 0.99 = 643.5.
        /// </summary>
        public override object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values[0] is MentorToolSubViewModel)
                return 50;

            var totalWidth = double.Parse(values[1].ToString());
            var isLarge = (values[2] as System.Windows.Controls.TabControl).DataContext as MentorLargeToolSubViewModel;
            var teams = isLarge.Teams;
            return (totalWidth - teams.Count * 50) * 0.99;
        }
    }

    public partial class MentorStatisticsToolControl : UserControl
    {
        public MentorStatisticsToolControl()
        {
            InitializeComponent();
        }

        private void SelectorOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var dataContext = DataContext as MentorLargeToolSubViewModel;
            if (dataContext == null)
                return;

            // Only the index equal to Teams.Count sends the message. With three teams that is
            // index 3, and indices 0 to 2 do nothing.
            if (MentorToolTeamTabControl.SelectedIndex == dataContext.Teams.Count)
            {
                Messenger.Default.Send(new LargeMentorNotificationPersistentScrollMessage());
            }
        }
    }
}
