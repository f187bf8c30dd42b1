/*
 * Shows one English quiz question as a WPF card that sends the picked option to its view model and
 * can be collapsed or expanded by animating the height of a clipping container. The card grid's
 * size changes keep the last measured height, which becomes the target of each expand and the
 * start of each collapse. The toggle button's checked state decides whether the card is hidden. A
 * new quiz id reopens a collapsed card. A flag marks an expand in progress, so a resize during one
 * restarts it toward the new height.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Tutor.Student.MVVM.SubViewModel;
using Tutor.UI.Control;

namespace Tutor.Student.MVVM.Control
{
    public sealed partial class SingleEnglishQuestionQuizControl
    {
        /// <summary>
        /// Null whenever DataContext is not the single English quiz view model.
        /// </summary>
        public StudentSingleEnglishQuizSubViewModel Context => DataContext as StudentSingleEnglishQuizSubViewModel;
        /// <summary>
        /// Last height of the card grid, updated in OnCardGridSizeChanged.
        /// </summary>
        private double _height;

        public SingleEnglishQuestionQuizControl()
        {
            InitializeComponent();
        }

        private void OnOptionButtonClick(object sender, RoutedEventArgs args)
        {
            var button = sender as OptionButton;
            var option = (button?.DataContext as EnglishQuizOption);
            if (option == null)
            {
                return;
            }
            // Option values are counted from 65, so value 65 gives index 0 and 67 gives index 2.
            var answerIndex = option.Value - 65;
            Context.SubmitQuizAnswer(answerIndex);
        }

        /// <summary>
        /// Set when an expand starts and cleared when any height animation completes.
        /// </summary>
        private bool _inExpandingAnimation;
        public static readonly DependencyProperty QuizIdProperty =
            DependencyProperty.Register(
                "QuizId",
                typeof(long),
                typeof(SingleEnglishQuestionQuizControl),
                new PropertyMetadata(0L, OnQuizIdChanged));

        public long QuizId
        {
            get => (long)GetValue(QuizIdProperty);
            set => SetValue(QuizIdProperty, value);
        }

        private static void OnQuizIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var card = d as SingleEnglishQuestionQuizControl;
            if (card == null)
            {
                return;
            }
            // An expanded card is left alone; only a collapsed one is reopened and its toggle
            // unchecked.
            if (card.HideSmallCardButton.IsChecked == false)
            {
                return;
            }
            card.ExpandCardAnimation();
            card.HideSmallCardButton.IsChecked = false;
        }

        private void HideCardButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Checked means collapse; unchecked or null expands.
            if (HideSmallCardButton.IsChecked.HasValue
                && HideSmallCardButton.IsChecked.Value)
            {
                HideCardAnimation();
            }
            else
            {
                ExpandCardAnimation();
            }
        }

        public void ExpandCardAnimation()
        {
            var heightAnimation = new DoubleAnimation();
            var opacity = 0;
            RootGrid.Background = Brushes.White;
            Root.BorderBrush = (Brush) new BrushConverter().ConvertFrom("#e5e5e5");
            heightAnimation.To = _height;
            // During a running expand, From stays unset so the new animation continues from the
            // current animated height instead of snapping back to 0.
            if (!_inExpandingAnimation)
            {
                heightAnimation.From = 0;
            }
            heightAnimation.Duration = new Duration(TimeSpan.FromSeconds(0.2));
            // The handler clears the expand flag and then restores either the button or the
            // transparent look.
            heightAnimation.Completed += HeightAnimationComplete;
            _inExpandingAnimation = true;
            ClippingContainer.BeginAnimation(HeightProperty, heightAnimation);
            HideSmallCardButton.Opacity = opacity;
            MouseEnterAnimation.From = opacity;
            // While collapsed the hover animations stop and revert after running; once expanded
            // they hold their end value.
            MouseEnterAnimation.FillBehavior = HideSmallCardButton.IsChecked.Value ? FillBehavior.Stop : FillBehavior.HoldEnd;
            MouseLeaveAnimation.To = opacity;
            MouseLeaveAnimation.FillBehavior = HideSmallCardButton.IsChecked.Value ? FillBehavior.Stop : FillBehavior.HoldEnd;
        }

        public void HideCardAnimation()
        {
            var heightAnimation = new DoubleAnimation();
            var opacity = 1;
            heightAnimation.To = 0;
            heightAnimation.From = _height;
            heightAnimation.Duration = new Duration(TimeSpan.FromSeconds(0.2));
            heightAnimation.Completed += HeightAnimationComplete;
            
            ClippingContainer.BeginAnimation(FrameworkElement.HeightProperty, heightAnimation);
            HideSmallCardButton.Opacity = opacity;
            MouseEnterAnimation.From = opacity;
            MouseEnterAnimation.FillBehavior = HideSmallCardButton.IsChecked.Value ? FillBehavior.Stop : FillBehavior.HoldEnd;
            MouseLeaveAnimation.To = opacity;
            MouseLeaveAnimation.FillBehavior = HideSmallCardButton.IsChecked.Value ? FillBehavior.Stop : FillBehavior.HoldEnd;
        }

        /// <summary>
        /// Shared by both expand and collapse animations.
        /// </summary>
        private void HeightAnimationComplete(object sender, EventArgs e)
        {
            _inExpandingAnimation =false;
            // After expanding, the toggle becomes fully visible; after collapsing, background and
            // border go transparent so only the toggle remains.
            if (HideSmallCardButton.IsChecked == false)
            {
                HideSmallCardButton.Opacity = 1;
            }
            else
            {
                RootGrid.Background = Brushes.Transparent;
                Root.BorderBrush = Brushes.Transparent;
            }
        }

        private void OnCardGridSizeChanged(object sender, SizeChangedEventArgs e)
        {
            _height = e.NewSize.Height;
            // Height is NaN until first set, so the first layout copies the grid height with no
            // animation.
            if (double.IsNaN(ClippingContainer.Height))
            {
                ClippingContainer.Height = e.NewSize.Height;
            }
            else if (HideSmallCardButton.IsChecked == false)
            {
                if (_inExpandingAnimation)
                {
                    // A resize mid-expand retargets the running animation to the new _height.
                    ExpandCardAnimation();
                }
                else
                {
                    // Removing the animation clock lets the local Height value set next take
                    // effect.
                    ClippingContainer.BeginAnimation(FrameworkElement.HeightProperty, null);
                    ClippingContainer.Height = e.NewSize.Height;
                }
            }
            else
            {
                // A resize while collapsed drops any running animation, expands to the new height
                // and unchecks the toggle.
                ClippingContainer.BeginAnimation(FrameworkElement.HeightProperty, null);
                ExpandCardAnimation();
                HideSmallCardButton.IsChecked = false;
            }

            // Width always follows the grid directly and is never animated.
            ClippingContainer.Width = e.NewSize.Width;
        }

    }
}
