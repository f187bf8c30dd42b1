/*
 * Slides and fades the ballot panel in from 150 pixels left over half a second, or snaps it back
 * out instantly.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Tutor.Student.MVVM.Control
{
    /// <summary>
    /// BallotControl.xaml 的互動邏輯
    /// </summary>
    public partial class BallotControl : UserControl
    {
        /// <summary>
        /// The hidden position is shifted left by the panel offset, and the shown position sits
        /// flush at zero.
        /// </summary>
        private readonly Thickness _ballotStartMargin = new Thickness(-150, 0, 0, 0);
        private readonly Thickness _ballotStopMargin  = new Thickness(0, 0, 0, 0);

        public BallotControl()
        {
            this.InitializeComponent();
        }

        public void ShowOrHideBallotAnimation(bool showBallot)
        {
            //ball動畫
            var marginAnimation = new ThicknessAnimation
            {
                FillBehavior = FillBehavior.HoldEnd,
            };

            var OpacityAnimation = new DoubleAnimation
            {
                FillBehavior = FillBehavior.HoldEnd,
            };

            if (showBallot)
            {
                marginAnimation.Duration = System.TimeSpan.FromSeconds(0.5);
                marginAnimation.From = _ballotStartMargin;
                marginAnimation.To = _ballotStopMargin;

                OpacityAnimation.Duration = System.TimeSpan.FromSeconds(0.5);
                OpacityAnimation.From = 0;
                OpacityAnimation.To = 1;
            }
            else
            {
                // A zero duration hides the panel at once, with no visible transition.
                marginAnimation.Duration = System.TimeSpan.FromSeconds(0);
                marginAnimation.From = _ballotStopMargin;
                marginAnimation.To = _ballotStartMargin;

                OpacityAnimation.Duration = System.TimeSpan.FromSeconds(0);
                OpacityAnimation.From = 1;
                OpacityAnimation.To = 0;
            }

            // Starting a new animation on the same property replaces the previous one, so repeated
            // calls always end in the latest state.
            ballotControl.BeginAnimation(MarginProperty, marginAnimation);
            ballotControl.BeginAnimation(OpacityProperty, OpacityAnimation);
        }
    }
}
