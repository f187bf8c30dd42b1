/*
 * Switches a mask overlay between night and day looks by swapping three images and running opacity
 * and margin animations on them. Changing InNightMode fires OnModeChanged, which calls UpdateMode
 * to choose the night animation, an instant night state, or the day animation. Each animation
 * routine follows a set order: it clears running animations with Reset, sets base values, loads
 * pack-URI images, and then starts five animations together, most of them lasting 2.1 seconds.
 * NeedAnimation only affects entering night mode, because leaving it always animates.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Tutor.Student.MVVM.Control
{
    /// <summary>
    /// ProtectEyeMask.xaml 的交互逻辑
    /// </summary>
    public partial class ProtectEyeMask : UserControl
    {
        /// <summary>
        /// The default is true. UpdateMode reads this only when InNightMode is true, so it never
        /// suppresses the day transition.
        /// </summary>
        public static readonly DependencyProperty NeedAnimationProperty =
            DependencyProperty.Register("NeedAnimation", typeof(bool), typeof(ProtectEyeMask), new FrameworkPropertyMetadata(true));
        public bool NeedAnimation
        {
            get { return (bool)GetValue(NeedAnimationProperty); }
            set { SetValue(NeedAnimationProperty, value); }
        }

        /// <summary>
        /// The callback runs only when the effective value changes, so a control that stays at the
        /// default false never plays the day animation on creation.
        /// </summary>
        public static readonly DependencyProperty InNightModeProperty =
            DependencyProperty.Register("InNightMode", typeof(bool), typeof(ProtectEyeMask), new FrameworkPropertyMetadata(false, OnModeChanged));
        public bool InNightMode
        {
            get { return (bool)GetValue(InNightModeProperty); }
            set { SetValue(InNightModeProperty, value); }
        }

        /// <summary>
        /// The cast holds because the property is registered with ProtectEyeMask as its owner type.
        /// </summary>
        public static void OnModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProtectEyeMask protectedEye = (ProtectEyeMask)d;
            protectedEye.UpdateMode();
        }

        public ProtectEyeMask()
        {
            InitializeComponent();
        }

        /// <summary>
        /// There are three outcomes: night with animation plays the 2.1 s night sequence, night
        /// without animation just sets the mask opacity to 0.2, and day always plays the day
        /// sequence.
        /// </summary>
        public void UpdateMode()
        {
            if (InNightMode)
            {
                if (this.NeedAnimation)
                {
                    NightModeAnimation();
                }
                else
                {
                    InitNightMode();
                }
            }
            else
            {
                DayModeAnimation();
            }
        }

        /// <summary>
        /// Only the mask opacity is set here, and Reset is not called. Any animation still holding
        /// Mask's opacity therefore keeps precedence over this local value, and the images keep
        /// whatever source and opacity they already have.
        /// </summary>
        public void InitNightMode()
        {
            this.Mask.Opacity = 0.2;
        }

        /// <summary>
        /// Passing null to BeginAnimation removes the animation on that property, so its local
        /// value becomes effective again. The routines below need this, because otherwise held end
        /// values from an earlier run would hide the base values they set. DecorateImage2's margin
        /// is never animated, so it needs no clearing.
        /// </summary>
        private void Reset()
        {
            this.Mask.BeginAnimation(UIElement.OpacityProperty, null);
            this.BackgroundImage.BeginAnimation(UIElement.OpacityProperty, null);
            this.DecorateImage1.BeginAnimation(UIElement.OpacityProperty, null);
            this.DecorateImage1.BeginAnimation(FrameworkElement.MarginProperty, null);
            this.DecorateImage2.BeginAnimation(UIElement.OpacityProperty, null);
        }

        /// <summary>
        /// In the night sequence, the mask fades from 0 to 0.2 over 0.8 s and holds, the background
        /// flashes in and out, the moon slides in from the top-left and fades, and the stars fade
        /// in and out.
        /// </summary>
        private void NightModeAnimation()
        {
            Reset();

            // These base values are set after Reset so they are the values the animations start
            // from or interpolate from.
            this.Mask.Opacity = 0;
            this.DecorateImage2.Margin = new Thickness(144, 28, 0, 0);
            // The star opacity animation has no key frame at 0 s, so from 0 to 0.3 s it
            // interpolates from this base value of 0 to 0 and stays hidden.
            this.DecorateImage2.Opacity = 0;

            // A new BitmapImage is created on every call, and each one is resolved from the
            // Tutor.Student.Live assembly's resources through a pack URI.
            var bitmap = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Tutor.Student.Live;component/Resource/Image/NightMode/background.night.png"));
            this.BackgroundImage.Source = bitmap;
            var bitmap2 = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Tutor.Student.Live;component/Resource/Image/NightMode/star.png"));
            this.DecorateImage2.Source = bitmap2;
            var bitmap3 = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Tutor.Student.Live;component/Resource/Image/NightMode/moon.png"));
            this.DecorateImage1.Source = bitmap3;

            //Mask
            var maskAnimation = new DoubleAnimation
            {
                Duration = TimeSpan.FromSeconds(0.8),
                From = 0,
                To = 0.2,
                FillBehavior = FillBehavior.HoldEnd
            };
            //BackgroundImage
            var backgroundImageAnimation = new DoubleAnimationUsingKeyFrames()
            {
                Duration = TimeSpan.FromSeconds(2.1)
            };
            // Traced: opacity rises from 0 to 1 over 0 to 0.8 s, stays at 1 until 1.5 s, and
            // returns to 0 by 2.1 s. With the default HoldEnd fill, the background stays invisible
            // once the sequence ends.
            backgroundImageAnimation.KeyFrames.Add(new LinearDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0))));
            backgroundImageAnimation.KeyFrames.Add(new LinearDoubleKeyFrame(1, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.8))));
            backgroundImageAnimation.KeyFrames.Add(new LinearDoubleKeyFrame(1, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(1.5))));
            backgroundImageAnimation.KeyFrames.Add(new LinearDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(2.1))));
            //DecorateImage1
            var decorateImage1MarginAnimation = new ThicknessAnimationUsingKeyFrames()
            {
                Duration = TimeSpan.FromSeconds(2.1)
            };
            // The start margin is the negative of the element's Width and Height, not its
            // ActualWidth, which puts the image fully off the top-left edge. For example, a width
            // of 100 and height of 80 start it at (-100,-80) and slide it to (-70,-60) by 0.8 s.
            var decorateImage1MarginFrom = new Thickness(-this.DecorateImage1.Width, -this.DecorateImage1.Height, 0, 0);
            var decorateImage1MarginTo = new Thickness(-70, -60, 0, 0);
            decorateImage1MarginAnimation.KeyFrames.Add(new LinearThicknessKeyFrame(decorateImage1MarginFrom, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0))));
            decorateImage1MarginAnimation.KeyFrames.Add(new LinearThicknessKeyFrame(decorateImage1MarginTo, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.8))));
            decorateImage1MarginAnimation.KeyFrames.Add(new LinearThicknessKeyFrame(decorateImage1MarginTo, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(2.1))));
            var decorateImage1OpacityAnimation = new DoubleAnimationUsingKeyFrames()
            {
                Duration = TimeSpan.FromSeconds(2.1)
            };
            // The moon stays fully opaque until 1.5 s and then fades to 0 by 2.1 s, so it
            // disappears after the sequence just as the background does.
            decorateImage1OpacityAnimation.KeyFrames.Add(new LinearDoubleKeyFrame(1, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0))));
            decorateImage1OpacityAnimation.KeyFrames.Add(new LinearDoubleKeyFrame(1, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(1.5))));
            decorateImage1OpacityAnimation.KeyFrames.Add(new LinearDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(2.1))));
            //DecorateImage2
            var decorateImage2OpacityAnimation = new DoubleAnimationUsingKeyFrames()
            {
                Duration = TimeSpan.FromSeconds(2.1)
            };
            // The stars fade in from 0.3 s to 1.1 s, hold until 1.5 s, and fade out by 2.1 s.
            decorateImage2OpacityAnimation.KeyFrames.Add(new LinearDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.3))));
            decorateImage2OpacityAnimation.KeyFrames.Add(new LinearDoubleKeyFrame(1, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(1.1))));
            decorateImage2OpacityAnimation.KeyFrames.Add(new LinearDoubleKeyFrame(1, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(1.5))));
            decorateImage2OpacityAnimation.KeyFrames.Add(new LinearDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(2.1))));

            // All five animations start in the same call. The margin and opacity animations on
            // DecorateImage1 run independently of each other.
            this.Mask.BeginAnimation(UIElement.OpacityProperty, maskAnimation);
            this.BackgroundImage.BeginAnimation(UIElement.OpacityProperty, backgroundImageAnimation);
            this.DecorateImage1.BeginAnimation(UIElement.OpacityProperty, decorateImage1OpacityAnimation);
            this.DecorateImage1.BeginAnimation(FrameworkElement.MarginProperty, decorateImage1MarginAnimation);
            this.DecorateImage2.BeginAnimation(UIElement.OpacityProperty, decorateImage2OpacityAnimation);
        }

        /// <summary>
        /// This mirrors the night sequence: the mask fades from 0.2 to 0, the background, cloud and
        /// sun images are swapped in, and the sun slides to a different resting margin.
        /// </summary>
        private void DayModeAnimation()
        {
            Reset();

            // The base opacity is 0.2 so the mask matches the animation's From value at the moment
            // the fade-out starts.
            this.Mask.Opacity = 0.2;
            // The cloud is placed at (124,40), a different spot from the stars at (144,28). This
            // margin is not animated.
            this.DecorateImage2.Margin = new Thickness(124, 40, 0, 0);
            this.DecorateImage2.Opacity = 0;

            var bitmap = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Tutor.Student.Live;component/Resource/Image/NightMode/background.daytime.png"));
            this.BackgroundImage.Source = bitmap;
            var bitmap2 = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Tutor.Student.Live;component/Resource/Image/NightMode/cloud.png"));
            this.DecorateImage2.Source = bitmap2;
            var bitmap3 = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Tutor.Student.Live;component/Resource/Image/NightMode/sun.png"));
            this.DecorateImage1.Source = bitmap3;

            //Mask
            var maskAnimation = new DoubleAnimation
            {
                Duration = TimeSpan.FromSeconds(0.8),
                From = 0.2,
                To = 0,
                FillBehavior = FillBehavior.HoldEnd
            };
            // This uses the same flash timing as the night background: 0 to 1 by 0.8 s, held until
            // 1.5 s, and back to 0 by 2.1 s.
            var backgroundImageAnimation = new DoubleAnimationUsingKeyFrames()
            {
                Duration = TimeSpan.FromSeconds(2.1)
            };
            backgroundImageAnimation.KeyFrames.Add(new LinearDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0))));
            backgroundImageAnimation.KeyFrames.Add(new LinearDoubleKeyFrame(1, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.8))));
            backgroundImageAnimation.KeyFrames.Add(new LinearDoubleKeyFrame(1, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(1.5))));
            backgroundImageAnimation.KeyFrames.Add(new LinearDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(2.1))));

            var decorateImage1MarginAnimation = new ThicknessAnimationUsingKeyFrames()
            {
                Duration = TimeSpan.FromSeconds(2.1)
            };
            // The sun starts off-screen in the same way as the moon, but ends further up and left
            // at (-128,-100), against (-70,-60) for the moon.
            var decorateImage1MarginFrom = new Thickness(-this.DecorateImage1.Width, -this.DecorateImage1.Height, 0, 0);
            var decorateImage1MarginTo = new Thickness(-128, -100, 0, 0);
            decorateImage1MarginAnimation.KeyFrames.Add(new LinearThicknessKeyFrame(decorateImage1MarginFrom, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0))));
            decorateImage1MarginAnimation.KeyFrames.Add(new LinearThicknessKeyFrame(decorateImage1MarginTo, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.8))));
            decorateImage1MarginAnimation.KeyFrames.Add(new LinearThicknessKeyFrame(decorateImage1MarginTo, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(2.1))));
            var decorateImage1OpacityAnimation = new DoubleAnimationUsingKeyFrames()
            {
                Duration = TimeSpan.FromSeconds(2.1)
            };
            decorateImage1OpacityAnimation.KeyFrames.Add(new LinearDoubleKeyFrame(1, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0))));
            decorateImage1OpacityAnimation.KeyFrames.Add(new LinearDoubleKeyFrame(1, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(1.5))));
            decorateImage1OpacityAnimation.KeyFrames.Add(new LinearDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(2.1))));

            var decorateImage2OpacityAnimation = new DoubleAnimationUsingKeyFrames()
            {
                Duration = TimeSpan.FromSeconds(2.1)
            };
            // The cloud uses the same timing as the night stars: hidden until 0.3 s, fully shown
            // from 1.1 s to 1.5 s, and gone by 2.1 s.
            decorateImage2OpacityAnimation.KeyFrames.Add(new LinearDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.3))));
            decorateImage2OpacityAnimation.KeyFrames.Add(new LinearDoubleKeyFrame(1, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(1.1))));
            decorateImage2OpacityAnimation.KeyFrames.Add(new LinearDoubleKeyFrame(1, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(1.5))));
            decorateImage2OpacityAnimation.KeyFrames.Add(new LinearDoubleKeyFrame(0, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(2.1))));

            this.Mask.BeginAnimation(UIElement.OpacityProperty, maskAnimation);
            this.BackgroundImage.BeginAnimation(UIElement.OpacityProperty, backgroundImageAnimation);
            this.DecorateImage1.BeginAnimation(UIElement.OpacityProperty, decorateImage1OpacityAnimation);
            this.DecorateImage1.BeginAnimation(FrameworkElement.MarginProperty, decorateImage1MarginAnimation);
            this.DecorateImage2.BeginAnimation(UIElement.OpacityProperty, decorateImage2OpacityAnimation);
        }
    }
}
