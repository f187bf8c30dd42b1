/*
 * Shows a countdown to the episode start on the pre-class sign-in mask, driven by a one-second
 * handler registered with TimerCenter. Each time the DataContext becomes a
 * StudentSignInSubViewModel, the handler is removed and added back only if the start time is still
 * ahead. Otherwise the mask shows 00:00 and hides the label. Unloading, or a DataContext of
 * another type, removes the handler.
 */
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using Tutor.Foundation.Util;
using Tutor.Student.MVVM.SubViewModel;

namespace Tutor.Student.MVVM.Control
{
    public partial class SignInPreClassMask
    {
        public StudentSignInSubViewModel Context { get; set; }

        public SignInPreClassMask()
        {
            InitializeComponent();
        }

        private void RefreshState()
        {
            // The handler is removed before it may be added again, so refreshing for a new
            // DataContext starts from no registration.
            KillTimer();
            StartClassCountdownIfNeeded();
        }

        private void KillTimer()
        {
            TimerCenter.RemoveOneSecondElapsedHandler(OnPreClassElapsed);
        }

        private void StartClassCountdownIfNeeded()
        {
            if ((Context.EpisodeStartTime - Foundation.Util.TimeManager.Now).TotalSeconds <= 0)
            {
                PreClassLeftTime.Text = " 00:00";
                LeftTimeLabel.Visibility = Visibility.Hidden;
            }
            else
            {
                TimerCenter.AddOneSecondElapsedHandler(OnPreClassElapsed);
                LeftTimeLabel.Visibility = Visibility.Visible;
            }
        }

        private void OnPreClassElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            // The handler updates UI elements, so the work is queued on this control's Dispatcher.
            Dispatcher.BeginInvoke(new System.Action(() =>
            {
                var timespan = Context.EpisodeStartTime - Foundation.Util.TimeManager.Now;
                if (timespan.TotalSeconds <= 0)
                {
                    timespan = new System.TimeSpan(0, 0, 0);
                    LeftTimeLabel.Visibility = Visibility.Hidden;
                }

                // Minutes come from TotalMinutes, so 125 seconds left gives " 02:05" and 75
                // minutes gives " 75:00". A time at or past the start has already been clamped to
                // " 00:00".
                PreClassLeftTime.Text = $" {(int) timespan.TotalMinutes:00}:{(int) timespan.Seconds:00}";
            }));
        }

        private void SignInPreClassMask_OnUnloaded(object sender, RoutedEventArgs e)
        {
            KillTimer();
        }

        private void SignInPreClassMask_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The as-cast yields null for any other DataContext type, which takes the removal
            // branch.
            Context = DataContext as StudentSignInSubViewModel;
            if (Context == null)
            {
                KillTimer();
                return;
            }

            RefreshState();
        }
    }
}
