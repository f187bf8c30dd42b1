/*
 * Plays a reward animation for a received award. Setting Proto, or calling UpdateProto directly,
 * runs on the UI thread: it copies the proto's Score into AwardCount, whose setter swaps in one or
 * two digit images, and then starts ThicknessAnimation. That animation slides the control in from
 * the left while fading it in. When the margin animation completes, OnThicknessAnimationCompleted
 * starts a fade-out, and OnOpacityAnimationComplete ends the cycle. IsAnimating stays true from
 * the start until the fade-out finishes, and StopAnimation clears it so a late completion does not
 * start the fade-out.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Tutor.Foundation.Proto.SmallProto;
using Tutor.Logic.ViewModel;

namespace Tutor.Student.MVVM.Control
{
    //收到奖品的动效
    public partial class AwardControlCell
    {
        /// <summary>
        /// The default GiveRewardProto in the metadata is one instance shared by every control, and
        /// OnProtoChanged runs only when a newly set value differs from the current one.
        /// </summary>
        public static readonly DependencyProperty ProtoProperty = DependencyProperty.Register(
            "Proto", typeof(GiveRewardProto), typeof(AwardControlCell), new PropertyMetadata(new GiveRewardProto(), OnProtoChanged));

        public static readonly DependencyProperty IsAnimatingProperty = DependencyProperty.Register(
            "IsAnimating", typeof(bool), typeof(AwardControlCell), new PropertyMetadata(false)
        );

        /// <summary>
        /// Makes UpdateProto ignore its first call, whatever proto that call carries; every later
        /// non-null proto animates.
        /// </summary>
        private bool _isDefaultSetting = true;

        /// <summary>
        /// Starts at 1, but no digit image is set until AwardCount is assigned, because only the
        /// setter calls SetAwardCountImageSource.
        /// </summary>
        private int _awardCount = 1;

        public AwardControlCell()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 奖品的数量
        /// </summary>
        public int AwardCount
        {
            get { return _awardCount; }
            set
            {
                _awardCount = value;
                SetAwardCountImageSource();
            }
        }

        /// <summary>
        /// 奖品信息
        /// </summary>
        public GiveRewardProto Proto
        {
            get { return (GiveRewardProto) GetValue(ProtoProperty); }
            set { SetValue(ProtoProperty, value); }
        }

        /// <summary>
        /// A value that is not a GiveRewardProto reaches UpdateProto as null and is ignored there.
        /// </summary>
        private static void OnProtoChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as AwardControlCell).UpdateProto(e.NewValue as GiveRewardProto);
        }

        /// <summary>
        /// 是否正在播放动效
        /// </summary>
        public bool IsAnimating
        {
            get { return (bool) GetValue(IsAnimatingProperty); }
            set { SetValue(IsAnimatingProperty, value); }
        }

        /// <summary>
        /// 进入动效消失
        /// </summary>
        public void UpdateProto(GiveRewardProto proto)
        {
            UIHelper.RunInUIThread(() =>
            {
                // The flag is checked and cleared inside the UI-thread callback, so the call
                // skipped is the first one whose callback runs.
                if (_isDefaultSetting)
                {
                    _isDefaultSetting = false;
                    return;
                }
                if (proto == null)
                {
                    return;
                }
                AwardCount = proto.Score;
                ThicknessAnimation();
            });
        }

        /// <summary>
        /// 设置奖品的数量
        /// </summary>
        private void SetAwardCountImageSource()
        {
            // Only the last two decimal digits are shown: 37 gives units 7 and tens 3, and 105
            // gives units 5 and tens 0, dropping the hundreds.
            var units = AwardCount%10;
            var tens = (AwardCount/10)%10;
            var unitsBitmap = new BitmapImage(new Uri(string.Format("pack://application:,,,/Tutor.Student.Live;component/Resource/Image/small.award.{0}.png", units), UriKind.Absolute));
            UnitsImage.Source = unitsBitmap;

            // Counts below 10 collapse the tens image so that a single digit is shown.
            if (AwardCount < 10)
            {
                TensImage.Visibility = Visibility.Collapsed;
            }
            else
            {
                TensImage.Visibility = Visibility.Visible;
                var tensBitmap = new BitmapImage(new Uri(string.Format("pack://application:,,,/Tutor.Student.Live;component/Resource/Image/small.award.{0}.png", tens), UriKind.Absolute));
                TensImage.Source = tensBitmap;
            }
        }

        /// <summary>
        /// The margin goes from -248 on the left to 0 in the first 0.3 s and stays there until the
        /// 2.5 s duration ends, while opacity rises from 0 to 1 in 0.1 s. FillBehavior.Stop returns
        /// each property to its base value when its animation ends, and the completion at 2.5 s is
        /// what triggers the fade-out.
        /// </summary>
        private void ThicknessAnimation()
        {
            IsAnimating = true;
            ThicknessAnimationUsingKeyFrames anThickness = new ThicknessAnimationUsingKeyFrames()
            {
                Duration = new Duration(TimeSpan.FromSeconds(2.5)),
                FillBehavior = FillBehavior.Stop
            };
            anThickness.KeyFrames.Add(new LinearThicknessKeyFrame(new Thickness(-248, 0, 0, 0), KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0))));
            anThickness.KeyFrames.Add(new LinearThicknessKeyFrame(new Thickness(0, 0, 0, 0), KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.3))));
            DoubleAnimation anOpacity = new DoubleAnimation()
            {
                Duration = new Duration(TimeSpan.FromSeconds(0.1)),
                From = 0,
                To = 1,
                FillBehavior = FillBehavior.Stop
            };
            anThickness.Completed += OnThicknessAnimationCompleted;
            userControl.BeginAnimation(UIElement.OpacityProperty, anOpacity);
            userControl.BeginAnimation(MarginProperty, anThickness);
        }

        private void OnThicknessAnimationCompleted(object sender, EventArgs e)
        {
            // StopAnimation clears IsAnimating, so a margin completion arriving after it does not
            // start the fade-out.
            if (!IsAnimating)
            {
                return;
            }
            DoubleAnimation anOpacity = new DoubleAnimation()
            {
                Duration = new Duration(TimeSpan.FromSeconds(0.5)),
                From = 1,
                To = 0,
                FillBehavior = FillBehavior.Stop
            };
            anOpacity.Completed += OnOpacityAnimationComplete;
            userControl.BeginAnimation(UIElement.OpacityProperty, anOpacity);
        }

        /// <summary>
        /// 停止当前动画
        /// </summary>
        public void StopAnimation()
        {
            // Passing null to BeginAnimation removes the running animation from each property,
            // leaving that property's base value.
            IsAnimating = false;
            userControl.BeginAnimation(UIElement.OpacityProperty, null);
            userControl.BeginAnimation(MarginProperty, null);
        }

        private void OnOpacityAnimationComplete(object sender, EventArgs e)
        {
            IsAnimating = false;
        }
    }
}
