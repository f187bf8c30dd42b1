/*
 * Covers a panel with a recess notice and the time left until class resumes. Show adds the control
 * to the panel and stores the end time. It then picks live or replay text: live counts down to the
 * current time, replay counts down to the given playback position. Both paths queue their work on
 * the dispatcher and pass the remaining span to SetRecessTimeString. Hide removes the control
 * again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Tutor.Foundation.Util;
using Tutor.UI.View;

namespace Tutor.UI.Control
{
    /// <summary>
    ///     RecessMask.xaml 的交互逻辑
    /// </summary>
    public partial class RecessMask : UserControl
    {
        /// <summary>
        /// 为Replayer提供的结束时间，因考虑到暂停的情况所以需要专门的EndTime
        /// </summary>
        private long EndTime { get; set; }

        public RecessMask(Brush background = null, double opacity = 1)
        {
            InitializeComponent();
            DataContext = this;
            LayoutRoot.Background = background ?? new SolidColorBrush(Colors.White);
            LayoutRoot.Opacity = opacity;
        }


        #region API

        public void Show(Panel placement, long endTime, long currNPT = -1)
        {
            // Showing twice in the same panel is a no-op, so the end time is not replaced.
            if (placement.Children.Contains(this))
                return;
            placement.Children.Add(this);
            // Set before the content setters because their queued callbacks read EndTime when they
            // run.
            EndTime = endTime;
            // A negative endTime leaves the text unchanged; a negative currNPT selects live mode.
            if (endTime >= 0 && currNPT < 0)
                SetLiveRecessStringContent();
            else if (endTime >= 0 && currNPT >= 0)
                SetReplayRecessStringContent(currNPT);
            Visibility = Visibility.Visible;
        }

        public void Hide(Panel placement)
        {
            placement.Children.Remove(this);
        }

        public void SetReplayRecessStringContent(long currNPT = 0)
        {
            // BeginInvoke queues the update, so the text changes after Show has already returned.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                var appResource = ResourceHelper.FromResourceDictionary(Application.Current.Resources, "ApplicationString");
                RecessContent.Text = appResource.GetResource("OnStageRecess").ToString();

                // Remaining time is the end time minus the playback position, not minus the wall
                // clock, so a paused replay keeps its countdown.
                var leftTime = TimeManager.UnixTimeStampToDateTime(EndTime) - TimeManager.UnixTimeStampToDateTime(currNPT);
                SetRecessTimeString(leftTime);
            }));
        }

        public void SetLiveRecessStringContent()
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                var appResource = ResourceHelper.FromResourceDictionary(Application.Current.Resources, "ApplicationString");
                RecessContent.Text = appResource.GetResource("OnStageRecess").ToString();

                var leftTime = TimeManager.UnixTimeStampToDateTime(EndTime) - TimeManager.Now;
                SetRecessTimeString(leftTime);
            }));
        }

        #endregion API

        #region helpers

        /// <summary>
        /// Minutes come from TotalMinutes, so a span of 1h15m05s shows as " 75:05" rather than
        /// wrapping at an hour.
        /// </summary>
        public void SetRecessTimeString(TimeSpan span)
        {
            // A zero or past end replaces the recess text with the wait-for-class message and
            // clears the time.
            if (span.TotalSeconds <= 0)
            {
                var appResource = ResourceHelper.FromResourceDictionary(Application.Current.Resources, "ApplicationString");
                RecessContent.Text = appResource.GetResource("WaitForStartClass").ToString();
                RecessLeftTime.Text = string.Empty;
            }
            else
                RecessLeftTime.Text = string.Format(" {0:00}:{1:00}", (int)span.TotalMinutes, span.Seconds);
        }

        #endregion helper
    }
}
