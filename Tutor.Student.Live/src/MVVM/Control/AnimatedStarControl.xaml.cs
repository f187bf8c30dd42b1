/*
 * Shows three stars, yellow for the first StarCount of them and gray for the rest, and can pop the
 * yellow ones in one by one. Every StarCount change runs Animated. Animated swaps the image
 * sources and then does one of two things: it shrinks all three images to zero and starts a
 * delayed chain of grow animations, or it sets them straight to 24 by 24. Each star's finished
 * animation starts the next yellow star's, and the last one raises StarAnimationComplete. Without
 * animation, StarAnimationComplete is raised at once when StarCount is above zero.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Tutor.Logic.ViewModel;

namespace Tutor.Student.MVVM.Control
{
    public partial class AnimatedStarControl
    {
        private static string grayStarPath = "pack://application:,,,/Tutor.Student.Live;component/Resource/Image/star.gray.png";
        private static string yellowStarPath = "pack://application:,,,/Tutor.Student.Live;component/Resource/Image/star.yellow.png";
        /// <summary>
        /// Built once per instance in the constructor and shared by all three image elements;
        /// UpdateImage only reassigns these references.
        /// </summary>
        private BitmapImage _grayStar;
        private BitmapImage _yellowStar;

        /// <summary>
        /// Read only inside Animated and has no change callback, so it must be set before StarCount
        /// changes to affect that run.
        /// </summary>
        private static readonly DependencyProperty NeedAnimationProperty =
            DependencyProperty.Register("NeedAnimation", typeof(bool), typeof(AnimatedStarControl), new PropertyMetadata(false));
        public bool NeedAnimation
        {
            get { return (bool)GetValue(NeedAnimationProperty); }
            set { SetValue(NeedAnimationProperty, value); }
        }

        /// <summary>
        /// Defaults to -1, so any first assigned value, including 0, counts as a change and reaches
        /// OnStarCountChanged. Setting the same value again raises no callback and does not replay
        /// the stars.
        /// </summary>
        private static readonly DependencyProperty StarCountProperty =
            DependencyProperty.Register("StarCount", typeof(int), typeof(AnimatedStarControl), new PropertyMetadata(-1, OnStarCountChanged));
        public int StarCount
        {
            get { return (int)GetValue(StarCountProperty); }
            set { SetValue(StarCountProperty, value); }
        }

        private static void OnStarCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var starControl = d as AnimatedStarControl;
            starControl.Animated();
        }

        /// <summary>
        /// Holds a plain EventHandler delegate. It is attached to the final star animation's
        /// Completed event, or invoked directly with null sender and args.
        /// </summary>
        private static readonly DependencyProperty StarAnimationCompleteProperty =
            DependencyProperty.Register("StarAnimationComplete", typeof(EventHandler), typeof(AnimatedStarControl), new PropertyMetadata(null));
        public EventHandler StarAnimationComplete
        {
            get { return (EventHandler)GetValue(StarAnimationCompleteProperty); }
            set { SetValue(StarAnimationCompleteProperty, value); }
        }

        public AnimatedStarControl()
        {
            this.InitializeComponent();

            _grayStar = new BitmapImage();
            _grayStar.BeginInit();
            _grayStar.UriSource = new Uri(grayStarPath, UriKind.Absolute);
            // OnLoad reads the whole image into memory once it is created, and DelayCreation
            // defers that creation until first use.
            _grayStar.CacheOption = BitmapCacheOption.OnLoad;
            _grayStar.CreateOptions = BitmapCreateOptions.DelayCreation;
            _grayStar.EndInit();

            _yellowStar = new BitmapImage();
            _yellowStar.BeginInit();
            _yellowStar.UriSource = new Uri(yellowStarPath, UriKind.Absolute);
            _yellowStar.CacheOption = BitmapCacheOption.OnLoad;
            _yellowStar.CreateOptions = BitmapCreateOptions.DelayCreation;
            _yellowStar.EndInit();
        }

        /// <summary>
        /// Colors are refreshed first on both paths. With NeedAnimation, the images drop to zero
        /// size and, for a positive count, AnimateFirstStar runs after 100 ms. Otherwise they show
        /// at 24 by 24 and the handler fires at once. A count of zero or less never raises
        /// StarAnimationComplete.
        /// </summary>
        public void Animated()
        {
            this.UpdateImage();
            if (NeedAnimation)
            {
                ResetAnimationElement(new Size(0.0, 0.0));
                if (StarCount > 0)
                    UIHelper.RunInUIThreadDelay(TimeSpan.FromMilliseconds(100), this.AnimateFirstStar);
            }
            else
            {
                ResetAnimationElement(new Size(24.0, 24.0));
                if (StarCount > 0)
                    this.StarAnimationComplete?.Invoke(null, null);
            }
        }

        /// <summary>
        /// Clearing each animation with null is what lets the new local size show; an animation
        /// held from an earlier run would keep overriding it.
        /// </summary>
        private void ResetAnimationElement(Size size)
        {
            AnimationImage1.Height = size.Height;
            AnimationImage1.Width = size.Width;
            AnimationImage1.BeginAnimation(Image.HeightProperty, null);
            AnimationImage1.BeginAnimation(Image.WidthProperty, null);
            AnimationImage2.Height = size.Height;
            AnimationImage2.Width = size.Width;
            AnimationImage2.BeginAnimation(Image.HeightProperty, null);
            AnimationImage2.BeginAnimation(Image.WidthProperty, null);
            AnimationImage3.Height = size.Height;
            AnimationImage3.Width = size.Width;
            AnimationImage3.BeginAnimation(Image.HeightProperty, null);
            AnimationImage3.BeginAnimation(Image.WidthProperty, null);
        }

        /// <summary>
        /// Counts 1 to 3 light that many stars from the left; -1, 0 and anything above 3 show all
        /// gray.
        /// </summary>
        private void UpdateImage()
        {
            switch (this.StarCount)
            {
                case 1:
                    this.AnimationImage1.Source = this._yellowStar;
                    this.AnimationImage2.Source = this._grayStar;
                    this.AnimationImage3.Source = this._grayStar;
                    break;
                case 2:
                    this.AnimationImage1.Source = this._yellowStar;
                    this.AnimationImage2.Source = this._yellowStar;
                    this.AnimationImage3.Source = this._grayStar;
                    break;
                case 3:
                    this.AnimationImage1.Source = this._yellowStar;
                    this.AnimationImage2.Source = this._yellowStar;
                    this.AnimationImage3.Source = this._yellowStar;
                    break;
                default:
                    this.AnimationImage1.Source = this._grayStar;
                    this.AnimationImage2.Source = this._grayStar;
                    this.AnimationImage3.Source = this._grayStar;
                    break;
            }
        }

        /// <summary>
        /// One 200 ms timeline drives both Height and Width so the star grows evenly. It starts at
        /// 0 at 0 ms, eases in to an overshoot of 28.8 (24 × 1.2) at 100 ms and comes back to 24 at
        /// 130 ms. It then holds 24 to the end and, through HoldEnd, afterwards. A null handler is
        /// not attached.
        /// </summary>
        private void GenerateAnimation(UIElement element, EventHandler completedHandler)
        {
            var animation = new DoubleAnimationUsingKeyFrames
            {
                Duration = new Duration(TimeSpan.FromMilliseconds(200))
            };
            var elasticEase = new ExponentialEase { EasingMode = EasingMode.EaseOut };
            animation.KeyFrames.Add(new EasingDoubleKeyFrame(0.0, KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(0))));
            animation.KeyFrames.Add(new EasingDoubleKeyFrame(24.0 * 1.2, KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(100)), new PowerEase { EasingMode = EasingMode.EaseIn }));
            animation.KeyFrames.Add(new EasingDoubleKeyFrame(24.0, KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(130)), elasticEase));
            animation.KeyFrames.Add(new EasingDoubleKeyFrame(24.0, KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(200)), elasticEase));
            animation.FillBehavior = FillBehavior.HoldEnd;
            if (completedHandler != null)
                animation.Completed += completedHandler;

            element.BeginAnimation(HeightProperty, animation);
            element.BeginAnimation(WidthProperty, animation);
        }

        /// <summary>
        /// Each step passes on to the next star only when StarCount reaches it. For StarCount 2:
        /// star 1 completes and AnimateSecondStar runs. As 2 is not above 2, star 2 carries
        /// StarAnimationComplete, about 100 + 200 + 200 = 500 ms after Animated.
        /// </summary>
        private void AnimateFirstStar()
        {
            if (this.StarCount > 1)
                this.GenerateAnimation(this.AnimationImage1, new EventHandler(this.AnimateSecondStar));
            else
                this.GenerateAnimation(this.AnimationImage1, this.StarAnimationComplete);
        }

        private void AnimateSecondStar(object sender, EventArgs e)
        {
            if (this.StarCount > 2)
                this.GenerateAnimation(this.AnimationImage2, new EventHandler(this.AnimateThirdStar));
            else
                this.GenerateAnimation(this.AnimationImage2, this.StarAnimationComplete);
        }

        private void AnimateThirdStar(object sender, EventArgs e)
        {
            this.GenerateAnimation(this.AnimationImage3, this.StarAnimationComplete);
        }
    }
}
