/*
 * A break-time overlay whose Context gives its DataContext as a LargeRecessSubViewModel, or null
 * when the DataContext is any other type. It shows while the Context is in recess, with the time
 * left to the break's end set once a second as Tutor.UI's RecessMask sets it: measured against the
 * clock, or against CurrentNpt when that is not negative (a replay's position).
 */
using System;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using Tutor.Foundation.Util;
using Tutor.Student.MVVM.SubViewModel;
using Tutor.UI.View;

namespace Tutor.Student.MVVM.Control
{
    /// <summary>
    /// 下课遮罩
    /// </summary>
    public partial class RecessMask : UserControl
    {
        public static readonly DependencyProperty CurrentNptProperty =
            DependencyProperty.Register("CurrentNpt", typeof(long), typeof(RecessMask), new PropertyMetadata(-1L));

        public long CurrentNpt
        {
            get { return (long)GetValue(CurrentNptProperty); }
            set { SetValue(CurrentNptProperty, value); }
        }

        public RecessMask()
        {
            InitializeComponent();
        }

        public LargeRecessSubViewModel Context => DataContext as LargeRecessSubViewModel;

        private void RecessMask_OnLoaded(object sender, RoutedEventArgs e)
        {
            TimerCenter.AddOneSecondElapsedHandler(OnRecessElapsed);
        }

        private void RecessMask_OnUnloaded(object sender, RoutedEventArgs e)
        {
            TimerCenter.RemoveOneSecondElapsedHandler(OnRecessElapsed);
        }

        private void OnRecessElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (Context?.InRecess != true)
                {
                    return;
                }
                var now = CurrentNpt < 0 ? TimeManager.UtcNowMillisecond : CurrentNpt;
                var span = TimeSpan.FromMilliseconds(Context.RecessEndTime - now);
                var appResource = ResourceHelper.FromResourceDictionary(Application.Current.Resources, "ApplicationString");
                if (span.TotalSeconds <= 0)
                {
                    RecessContent.Text = appResource.GetResource("WaitForStartClass").ToString();
                    RecessLeftTime.Text = string.Empty;
                }
                else
                {
                    RecessContent.Text = appResource.GetResource("OnStageRecess").ToString();
                    RecessLeftTime.Text = string.Format(" {0:00}:{1:00}", (int)span.TotalMinutes, span.Seconds);
                }
            }));
        }
    }
}
