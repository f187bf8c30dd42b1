/*
 * Shows a reward count as digit images and plays a slide-in, fade-out animation each time a new
 * reward proto arrives. A change to Proto calls UpdateProto, which on the UI thread sets
 * AwardCount; that setter redraws the digit images, and then ThicknessAnimation slides the control
 * in from the left. When the slide finishes, OnThicknessAnimationCompleted fades the control out
 * unless StopAnimation has cleared IsAnimating in the meantime. The end of the fade clears
 * IsAnimating.
 */
#pragma warning disable 1591

namespace Tutor.Student.MVVM.Control
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Imaging;
    using Foundation.Json;
    using GalaSoft.MvvmLight.CommandWpf;
    using Annotations;
    using Foundation.Proto.SmallProto;
    using Logic.ViewModel;

    /// <summary>
    /// AwardControlCell.xaml 的交互逻辑
    /// </summary>
    public partial class AwardControlCell : UserControl
    {
        #region Dependency Property

        public AwardControlCell()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The default instance in the metadata is shared by every cell and never raises
        /// OnProtoChanged; only a later assignment of a different value does.
        /// </summary>
        public static readonly DependencyProperty ProtoProperty =
            DependencyProperty.Register("Proto", typeof(GiveRewardProto), typeof(AwardControlCell),
                new PropertyMetadata(new GiveRewardProto(), OnProtoChanged));

        /// <summary>
        /// Backing store for AwardCount; the starting value of 1 is not drawn until the setter
        /// runs.
        /// </summary>
        private int _awardCount = 1;

        /// <summary>
        ///     提示，不能使用自动属性
        /// </summary>
        public GiveRewardProto Proto
        {
            // XAML bindings and styles call GetValue/SetValue directly and bypass this wrapper, so
            // it must do nothing beyond those calls.
            get { return (GiveRewardProto) this.GetValue(ProtoProperty); }
            set { this.SetValue(ProtoProperty, value); }
        }

        public int AwardCount
        {
            get { return _awardCount; }
            set
            {
                // Every assignment redraws the digits, even when the value is unchanged.
                _awardCount = value;
                SetAwardCountImageSource();
            }
        }

        private static void OnProtoChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var awardCell = d as AwardControlCell;
            // Both a new proto and null are forwarded; UpdateProto decides what to skip.
            awardCell.UpdateProto((GiveRewardProto) e.NewValue);
        }

        public static readonly DependencyProperty IsAnimatingProperty =
            DependencyProperty.Register("IsAnimating", typeof(bool), typeof(AwardControlCell),
                new PropertyMetadata(false));

        /// <summary>
        /// True until the first UpdateProto body runs; that first call only clears this flag, so
        /// the first proto a cell receives is never drawn or animated.
        /// </summary>
        private bool _isDefaultSetting = true;

        public bool IsAnimating
        {
            get { return (bool) this.GetValue(IsAnimatingProperty); }
            set { this.SetValue(IsAnimatingProperty, value); }
        }

        #endregion

        public void UpdateProto(GiveRewardProto proto)
        {
            UIHelper.RunInUIThread(() =>
            {
                // 如果是默认设置值，跳过不执行
                if (_isDefaultSetting)
                {
                    _isDefaultSetting = false;
                    return;
                }

                // A null proto leaves the digits and any running animation as they are.
                if (proto == null)
                {
                    return;
                }

                // The digits are redrawn before the slide begins, so the control appears already
                // showing the new count.
                AwardCount = proto.Score;
                ThicknessAnimation();
            });
        }

        private void SetAwardCountImageSource()
        {
            // Example: 25 gives units 5 and tens 2; only two digits are drawn, so 123 shows as 23.
            var unitsDigit = AwardCount%10;
            var tensDigit = ((AwardCount/10)%10);

            // Each digit maps to the packed resource image Award_Icon_<digit>.png in the
            // Tutor.Student.Live assembly, and a new BitmapImage is built on every update.
            var unitsBitmap =
                new BitmapImage(new Uri(
                    string.Format("pack://application:,,,/Tutor.Student.Live;component/Resource/Image/Award_Icon_{0}.png",
                        unitsDigit), UriKind.Absolute));
            UnitsImage.Source = unitsBitmap;

            // A single-digit count hides the tens image, so 7 shows one digit rather than a
            // leading 0.
            if (AwardCount < 10)
            {
                TensImage.Visibility = Visibility.Collapsed;
                return;
            }

            TensImage.Visibility = Visibility.Visible;
            var tensBitmap =
                new BitmapImage(new Uri(
                    string.Format("pack://application:,,,/Tutor.Student.Live;component/Resource/Image/Award_Icon_{0}.png",
                        tensDigit), UriKind.Absolute));
            TensImage.Source = tensBitmap;
        }

        private void ThicknessAnimation()
        {
            // Set first so that OnThicknessAnimationCompleted can tell whether the sequence was
            // stopped before the slide ended.
            IsAnimating = true;
            var appearAnimation = new ThicknessAnimationUsingKeyFrames();
            // The margin moves from -248 to 0 by 0.3 s. The 2.5 s duration with HoldEnd keeps the
            // control in place until Completed fires, and this sets how long the count stays fully
            // visible before it fades.
            appearAnimation.Duration = new Duration(TimeSpan.FromSeconds(2.5));
            appearAnimation.FillBehavior = FillBehavior.HoldEnd;

            var startFrame = new LinearThicknessKeyFrame
            {
                KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0)),
                Value = new Thickness(-248, 0, 0, 0)
            };

            var endFrame = new LinearThicknessKeyFrame
            {
                KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.3)),
                Value = new Thickness(0, 0, 0, 0)
            };

            appearAnimation.KeyFrames.Add(startFrame);
            appearAnimation.KeyFrames.Add(endFrame);

            // Fades in over the first 0.1 s of the slide; HoldEnd keeps opacity at 1 until the
            // fade-out replaces this animation.
            var opacityAnimation = new DoubleAnimation
            {
                Duration = new Duration(TimeSpan.FromSeconds(0.1)),
                From = 0,
                To = 1,
                FillBehavior = FillBehavior.HoldEnd
            };

            appearAnimation.Completed += OnThicknessAnimationCompleted;
            userControl.BeginAnimation(OpacityProperty, opacityAnimation);
            userControl.BeginAnimation(MarginProperty, appearAnimation);
        }

        private void OnThicknessAnimationCompleted(object sender, EventArgs e)
        {
            // StopAnimation clears IsAnimating, and this check keeps a stopped cell from starting
            // its fade-out.
            if (!IsAnimating)
            {
                return;
            }

            var disappearAnimation = new DoubleAnimation
            {
                Duration = new Duration(TimeSpan.FromSeconds(0.5)),
                From = 1,
                To = 0,
                FillBehavior = FillBehavior.HoldEnd,
            };
            disappearAnimation.Completed += OnOpacityAnimationComplete;

            // This replaces the held fade-in on Opacity, and HoldEnd leaves the cell at opacity 0
            // afterwards.
            userControl.BeginAnimation(OpacityProperty,
                disappearAnimation);
        }

        public void StopAnimation()
        {
            IsAnimating = false;

            // Passing null removes the running animations, so Opacity and Margin return to their
            // base values and the cell shows in its layout position.
            userControl.BeginAnimation(OpacityProperty,
                null);
            userControl.BeginAnimation(MarginProperty, null);
        }

        private void OnOpacityAnimationComplete(object sender, EventArgs e)
        {
            // Marks the end of the whole sequence: slide, hold, then fade.
            IsAnimating = false;
        }
    }
}
