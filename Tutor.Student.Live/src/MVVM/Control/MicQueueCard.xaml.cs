/*
 * A collapsible card for the mic queue: it exposes bindable properties for the queue data, mic
 * state and mic command, and a toggle button folds or unfolds the card. Clicking the toggle
 * animates AnimationBorder's height to 0 or 116 over 0.2 seconds. Each fold or unfold also resets
 * the toggle's opacity and its hover fade animations. When the height animation finishes,
 * HeightAnimationComplete reads the toggle's checked state again to set the button's top margin.
 * The toggle's IsChecked value is the single record of whether the card is folded, and both
 * animation methods set it to match.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using Tutor.Foundation.Service;
using Tutor.Student.MVVM.Model;

namespace Tutor.Student.MVVM.Control
{
    public partial class MicQueueCard : UserControl
    {
        /// <summary>
        /// Registered without metadata, so the default is null until a binding or caller supplies
        /// the queue info.
        /// </summary>
        public static readonly DependencyProperty MicQueueInfoProperty =
            DependencyProperty.Register("MicQueueInfo", typeof (MicQueueInfo), typeof (MicQueueCard));

        public MicQueueInfo MicQueueInfo
        {
            get { return (MicQueueInfo) GetValue(MicQueueInfoProperty); }
            set { SetValue(MicQueueInfoProperty, value); }
        }

        /// <summary>
        /// Not a dependency property: each read resolves IEpisodeService from SimpleIoc.Default,
        /// and no change notification is raised when the service's value changes.
        /// </summary>
        public bool IsReplay
        {
            get { return SimpleIoc.Default.GetInstance<IEpisodeService>().IsReplay; }
        }

        public static readonly DependencyProperty IsOnMicProperty =
            DependencyProperty.Register("IsOnMic", typeof (bool), typeof (MicQueueCard), new PropertyMetadata(false));

        public bool IsOnMic
        {
            get { return (bool) GetValue(IsOnMicProperty); }
            set { SetValue(IsOnMicProperty, value); }
        }

        public static readonly DependencyProperty ApplyIndexProperty =
            DependencyProperty.Register("ApplyIndex", typeof (int), typeof (MicQueueCard), new PropertyMetadata(0));

        public int ApplyIndex
        {
            get { return (int) GetValue(ApplyIndexProperty); }
            set { SetValue(ApplyIndexProperty, value); }
        }

        public static readonly DependencyProperty UserApplyCountProperty =
            DependencyProperty.Register("UserApplyCount", typeof (int), typeof (MicQueueCard),
                new PropertyMetadata(0));

        public int UserApplyCount
        {
            get { return (int) GetValue(UserApplyCountProperty); }
            set { SetValue(UserApplyCountProperty, value); }
        }


        public static readonly DependencyProperty IsApplyingMicProperty =
            DependencyProperty.Register("IsApplyingMic", typeof (bool), typeof (MicQueueCard),
                new PropertyMetadata(false));

        public bool IsApplyingMic
        {
            get { return (bool) GetValue(IsApplyingMicProperty); }
            set { SetValue(IsApplyingMicProperty, value); }
        }


        public static readonly DependencyProperty ApplyMicEnabledProperty =
            DependencyProperty.Register("ApplyMicEnabled", typeof (bool), typeof (MicQueueCard), 
                new PropertyMetadata(false));

        public bool ApplyMicEnabled
        {
            get { return (bool) GetValue(ApplyMicEnabledProperty); }
            set { SetValue(ApplyMicEnabledProperty, value); }
        }

        /// <summary>
        /// Holds the command object supplied from outside, so the card does not decide what a mic
        /// action does.
        /// </summary>
        public static readonly DependencyProperty MicCommandProperty =
            DependencyProperty.Register("MicCommand", typeof (RelayCommand), typeof (MicQueueCard));

        public RelayCommand MicCommand
        {
            get { return (RelayCommand) GetValue(MicCommandProperty); }
            set { SetValue(MicCommandProperty, value); }
        }

        public MicQueueCard()
        {
            InitializeComponent();
        }

        /// <summary>
        /// IsChecked is a nullable bool, so a null (indeterminate) state is treated the same as
        /// unchecked and unfolds the card.
        /// </summary>
        private void HideCardButton_OnClick(object sender, RoutedEventArgs e)
        {
            if (HideCardButton.IsChecked.HasValue && HideCardButton.IsChecked.Value)
            {
                HideCardAnimation();
            }
            else
            {
                ShowCardAnimation();
            }
        }

        /// <summary>
        /// Public so outside code can unfold the card; it sets IsChecked to false itself so the
        /// toggle stays in step with the unfolded state.
        /// </summary>
        public void ShowCardAnimation()
        {
            // With no From value, the animation starts from the border's current animated height,
            // so folding midway and then unfolding continues smoothly to 116.
            var animation = new DoubleAnimation
            {
                To = 116,
                Duration = new Duration(TimeSpan.FromSeconds(0.2))
            };

            animation.Completed += HeightAnimationComplete;

            AnimationBorder.BeginAnimation(HeightProperty, animation);
            // When unfolded, the toggle rests invisible; FillBehavior.Stop lets a hover animation
            // drop back to that opacity of 0 when it ends.
            HideCardButton.Opacity = 0;
            MouseEnterAnimation.From = 0;
            MouseEnterAnimation.FillBehavior = FillBehavior.Stop;
            MouseLeaveAnimation.To = 0;
            MouseLeaveAnimation.FillBehavior = FillBehavior.Stop;
            HideCardButton.IsChecked = false;
        }

        /// <summary>
        /// The mirror of ShowCardAnimation: it animates the height to 0, keeps the toggle fully
        /// visible, and makes the hover animations hold their end value of 1.
        /// </summary>
        private void HideCardAnimation()
        {
            var animation = new DoubleAnimation
            {
                To = 0.0,
                Duration = new Duration(TimeSpan.FromSeconds(0.2))
            };

            animation.Completed += HeightAnimationComplete;

            AnimationBorder.BeginAnimation(HeightProperty, animation);
            HideCardButton.Opacity = 1;
            MouseEnterAnimation.From = 1;
            MouseEnterAnimation.FillBehavior = FillBehavior.HoldEnd;
            MouseLeaveAnimation.To = 1;
            MouseLeaveAnimation.FillBehavior = FillBehavior.HoldEnd;
            HideCardButton.IsChecked = true;
        }

        /// <summary>
        /// Runs after either height animation and uses the checked state at completion time. Folded
        /// gives a top margin of 0 and opacity 1; unfolded gives a top margin of 12.
        /// </summary>
        private void HeightAnimationComplete(object sender, EventArgs e)
        {
            var isHideCard = HideCardButton.IsChecked.HasValue && HideCardButton.IsChecked.Value;

            var top = isHideCard ? 0 : 12;

            if (isHideCard)
            {
                HideCardButton.Opacity = 1;
            }

            HideCardButton.Margin = new Thickness(0, top, 0, 0);
        }
    }
}
