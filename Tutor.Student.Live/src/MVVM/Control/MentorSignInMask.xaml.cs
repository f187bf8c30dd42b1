/*
 * Shows a countdown to the episode start time on a sign-in mask. When the data context becomes a
 * MentorLargeSignInSubViewModel, RefreshState detaches any earlier tick handler and attaches a new
 * one only while the start time is still ahead. Each tick recomputes the remaining time on the
 * dispatcher and hides the label once it reaches zero. Unloading, or a context of any other type,
 * detaches the handler.
 */
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using Tutor.Foundation.Json;
using Tutor.Foundation.Util;
using Tutor.Logic.API;
using Tutor.Logic.ViewModel;
using Tutor.Student.MVVM.SubViewModel;

namespace Tutor.Student.MVVM.Control
{
    public partial class MentorSignInMask
    {
        /// <summary>
        /// ViewModel 属性控制对象。
        /// </summary>
        public MentorLargeSignInSubViewModel Context { get; set; }

        public MentorSignInMask()
        {
            InitializeComponent();
        }

        private void RefreshState()
        {
            // Detach before attaching, so each refresh starts from one registration instead of
            // adding another alongside the earlier one.
            KillTimer();
            StartClassCountdownIfNeeded();
        }

        private void KillTimer()
        {
            TimerCenter.RemoveOneSecondElapsedHandler(OnPreClassElapsed);
        }

        private void StartClassCountdownIfNeeded()
        {
            // If the start time has already passed, the text is fixed at " 00:00" and no tick
            // handler is attached at all.
            if ((Context.EpisodeStartTime - TimeManager.Now).TotalSeconds <= 0)
            {
                PreClassLeftTime.Text = " 00:00";
                LeftTimeLabel.Visibility = Visibility.Hidden;
                return;
            }
            TimerCenter.AddOneSecondElapsedHandler(OnPreClassElapsed);
            LeftTimeLabel.Visibility = Visibility.Visible;

        }

        private void OnPreClassElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            // The handler takes System.Timers ElapsedEventArgs, so it may run off the UI thread;
            // BeginInvoke moves the text and visibility changes onto the control's dispatcher.
            Dispatcher.BeginInvoke(new System.Action(() =>
            {
                var time = Context.EpisodeStartTime - TimeManager.Now;
                if (time.TotalSeconds <= 0)
                {
                    // Negative remaining time is clamped to zero, so 3 seconds past the start
                    // still shows " 00:00". The handler stays attached until unload or a context
                    // change.
                    time = new System.TimeSpan();
                    LeftTimeLabel.Visibility = Visibility.Hidden;
                }
                // Minutes come from TotalMinutes, not the hour-wrapped part, so 1 h 5 min 7 s
                // shows " 65:07"; seconds use the 0–59 component.
                PreClassLeftTime.Text = $" {((int)time.TotalMinutes):00}:{time.Seconds:00}";
            }));
        }

        private void MentorSignInMask_OnUnloaded(object sender, RoutedEventArgs e)
        {
            KillTimer();
        }

        private void MentorSignInMask_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Any other context type is treated like no context: the countdown stops and the
            // displayed text is left as it was.
            Context = DataContext as MentorLargeSignInSubViewModel;
            if (Context == null)
            {
                KillTimer();
                return;
            }
            RefreshState();

        }
    }
}
