/*
 * Drains a progress bar from a starting fraction down to zero and hides the bar when the animation
 * ends. Callers either pass the fraction and duration directly, or pass a UTC start time and total
 * length, which the second overload turns into the remaining fraction and remaining time before
 * calling the first. Visibility is the only other state touched: visible when an animation starts,
 * collapsed when it completes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using Tutor.Foundation.Service;
using Tutor.Foundation.Util;
using Tutor.Logic.ViewModel;

namespace Tutor.Student.MVVM.Control
{
    /// <summary>
    /// CountDownTimerBar.xaml 的交互逻辑
    /// </summary>
    public partial class CountDownTimerBar : ICountDownTimerService
    {
        #region Constructor

        public CountDownTimerBar()
        {
            InitializeComponent();
        }

        #endregion
        #region Public Function

        // initialPos from 0-1, 从下往上算
        public void SetCountDownTimer(double initialPos, TimeSpan duration)
        {
            // A non-positive fraction means nothing remains, so the bar is left unchanged;
            // anything above 1 is clamped to a full bar.
            if (initialPos <= 0)
            {
                return;
            }

            if (initialPos > 1)
            {
                initialPos = 1;
            }

            UIHelper.RunInUIThread(() =>
            {
                // Removing any running animation first lets the new starting Value take effect
                // instead of staying held by the old animation.
                CountDownProgressBar.BeginAnimation(RangeBase.ValueProperty, null);
                CountDownProgressBar.Value = initialPos;
                ControlRoot.Visibility = Visibility.Visible;
                var animation = new DoubleAnimation {To = 0, Duration = duration};
                animation.Completed += OnAnimationCompleted;
                CountDownProgressBar.BeginAnimation(RangeBase.ValueProperty, animation);
            });
        }

        // durationInMilliseconds 倒计时总共的时间长度
        public void SetCountDownTimer(long utcMillisecondStartTime, int durationInMilliseconds)
        {
            if (durationInMilliseconds <= 0 || utcMillisecondStartTime <= 0)
            {
                return;
            }

            // 进度 = 总长度 - 已经过了的时间长度
            double initialPos =
                1 - (double)(TimeManager.UtcNowMillisecond - utcMillisecondStartTime) / durationInMilliseconds;
            // For example, 2,000 ms elapsed of 10,000 gives 1 - 0.2 = 0.8 and an 8,000 ms
            // animation; once the start is a full length or more in the past, the fraction is zero
            // or below and no countdown is shown.
            if (initialPos <= 0)
            {
                return;
            }

            // 动画时间 = 进度/总长度 * 总时间
            TimeSpan duration = TimeSpan.FromMilliseconds(initialPos * durationInMilliseconds);
            SetCountDownTimer(initialPos, duration);
        }

        #endregion
        #region Event Handle

        void OnAnimationCompleted(object sender, EventArgs e)
        {
            ControlRoot.Visibility = Visibility.Collapsed;
        }

        #endregion
    }
}
