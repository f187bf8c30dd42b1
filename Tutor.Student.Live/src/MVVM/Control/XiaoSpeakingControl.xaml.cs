/*
 * Shows a recording indicator whose background grows from a collapsed width, equal to LayoutGrid's
 * height, to LayoutGrid's full width, fading in mirrored volume bars as it expands. IsRecording
 * drives ToggleControlExpand, which animates once the control is loaded and otherwise binds the
 * width directly. When an animation completes, or LayoutGrid resizes mid-animation, the animation
 * is cleared and the width is rebound to LayoutGrid so it keeps following later size changes.
 * SpeakingLevel feeds UpdateVolumeLevels, which writes per-bar minimum heights, maximum heights
 * and speeds into the left and right VolumeIndicatorItem collections, with the left one mirroring
 * the right.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace Tutor.Student.MVVM.Control
{
    /// <summary>
    /// XiaoSpeakingControl.xaml 的交互逻辑
    /// </summary>
    public partial class XiaoSpeakingControl : UserControl
    {
        /// <summary>
        /// Number of bars on each side. The constructor fills both collections to this count, and
        /// UpdateVolumeLevels indexes them up to it.
        /// </summary>
        private static readonly int VolumeIndicatorCount = 8;

        /// <summary>
        /// Not-speaking bars span 5 to 14. Speaking bars span 5 to 30 before the volume modifier
        /// scales the top.
        /// </summary>
        private static readonly int NotSpeakingBarMinHeight  = 5;
        private static readonly int IsSpeakingBarMinHeight   = 5;
        private static readonly int NotSpeakingBarMaxHeight  = 14;
        private static readonly int IsSpeakingBarMaxHeight   = 30;


        /// <summary>
        /// The width animation in flight, or null when none is running. OnLayoutGridSizeChanged
        /// uses it to decide whether to cancel.
        /// </summary>
        private DoubleAnimation _currentWidthAnimation;
        /// <summary>
        /// The current target state. It flips at the start of every toggle, before any animation
        /// finishes.
        /// </summary>
        private bool _expanded;
        /// <summary>
        /// Set once by OnLoaded and never cleared. Until it is set, no animation is started,
        /// because the layout sizes the animations read are not yet laid out.
        /// </summary>
        private bool _loaded;

        public static readonly DependencyProperty ToggleAnimationDurationProperty = DependencyProperty.Register(
            "ToggleAnimationDuration", typeof (double), typeof (XiaoSpeakingControl), new PropertyMetadata(0.3d));

        public double ToggleAnimationDuration
        {
            get { return (double) GetValue(ToggleAnimationDurationProperty); }
            set { SetValue(ToggleAnimationDurationProperty, value); }
        }

        public static readonly DependencyProperty SpeakingLevelProperty = DependencyProperty.Register(
            "SpeakingLevel", typeof (uint), typeof (XiaoSpeakingControl), 
            new PropertyMetadata(default(uint), OnSpeakingLevelChanged));

        public uint SpeakingLevel
        {
            get { return (uint) GetValue(SpeakingLevelProperty); }
            set { SetValue(SpeakingLevelProperty, value); }
        }

        private static void OnSpeakingLevelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as XiaoSpeakingControl;
            var newValue = (uint) e.NewValue;
            // Any change, including a change back to 0, recomputes the bar heights.
            control.UpdateVolumeLevels(newValue);
        }

        public static readonly DependencyProperty IsRecordingProperty = DependencyProperty.Register(
            "IsRecording", typeof (bool), typeof (XiaoSpeakingControl),
            new PropertyMetadata(false, OnIsRecordingChanged));

        public bool IsRecording
        {
            get { return (bool) GetValue(IsRecordingProperty); }
            set { SetValue(IsRecordingProperty, value); }
        }

        private static void OnIsRecordingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as XiaoSpeakingControl;
            // Toggles only when the requested state differs from _expanded. Repeated identical
            // values, and states already reached through TempClickEvent, cause no extra toggle.
            if ((bool) e.NewValue != control._expanded)
            {
                control.ToggleControlExpand();
            }
        }

        public static readonly DependencyProperty IsUploadingProperty = DependencyProperty.Register(
            "IsUploading", typeof (bool), typeof (XiaoSpeakingControl), new PropertyMetadata(default(bool)));

        public bool IsUploading
        {
            get { return (bool) GetValue(IsUploadingProperty); }
            set { SetValue(IsUploadingProperty, value); }
        }
        
        public static readonly DependencyProperty StopRecordingCommandProperty = DependencyProperty.Register(
            "StopRecordingCommand", typeof (ICommand), typeof (XiaoSpeakingControl), new PropertyMetadata(default(ICommand)));

        public ICommand StopRecordingCommand
        {
            get { return (ICommand) GetValue(StopRecordingCommandProperty); }
            set { SetValue(StopRecordingCommandProperty, value); }
        }
        
        public static readonly DependencyProperty IsReplayProperty = DependencyProperty.Register(
            "IsReplay", typeof (bool), typeof (XiaoSpeakingControl), new PropertyMetadata(default(bool)));

        public bool IsReplay
        {
            get { return (bool) GetValue(IsReplayProperty); }
            set { SetValue(IsReplayProperty, value); }
        }
        
        
        public XiaoSpeakingControl()
        {
            // The collections exist before InitializeComponent, so anything the markup reads from
            // them during initialization is non-null.
            LeftVolumeItems = new ObservableCollection<VolumeIndicatorItem>();
            RightVolumeItems = new ObservableCollection<VolumeIndicatorItem>();
            InitializeComponent();
            for (var i = 0; i < VolumeIndicatorCount; i++)
            {
                LeftVolumeItems.Add(new VolumeIndicatorItem());
                RightVolumeItems.Add(new VolumeIndicatorItem());
            }
            // Level 0 starts the bars in the not-speaking range.
            UpdateVolumeLevels();
        }

        public ObservableCollection<VolumeIndicatorItem> LeftVolumeItems { get; private set; }
        public ObservableCollection<VolumeIndicatorItem> RightVolumeItems { get; private set; }

        private void TempClickEvent(object sender, RoutedEventArgs e)
        {
            // Toggles without touching IsRecording, so _expanded can differ from IsRecording until
            // the next IsRecording change.
            ToggleControlExpand();
        } 

        public void ToggleControlExpand()
        {
            // Detaching the old completion handler stops the superseded animation from rebinding
            // the width for a state that no longer applies. The next BeginAnimation on the same
            // property replaces that animation, starting from its current animated value.
            if (_currentWidthAnimation != null)
            {
                // 如果证明上一个进程尚未完成，则立刻取消进程
                _currentWidthAnimation.Completed -= ToggleExpandAnimationCompleted;
            }

            // The state flips first, so both branches and ToggleExpandAnimationCompleted see the
            // new target.
            _expanded = !_expanded;
            if (_expanded)
            {
                if (!_loaded)
                {
                    // 控件未加载完成时直接 set 大小
                    SetExpandedBinding();
                    return;
                }
                else
                {
                    // 控件已加载完成时执行展开动画

                    ExpandControl();
                }
            }
            else
            {
                // 控件未加载完成时直接 set 大小
                if (!_loaded)
                {
                    SetReducedBinding();
                    return;
                }

                // 控件已加载完成时执行收缩动画
                ReduceControl();
            }
            
        }

        private void ExpandControl()
        {


            // Both toggles derive one speed from the full collapsed-to-expanded distance over
            // ToggleAnimationDuration, then time only the remaining distance, so reversing a
            // half-finished toggle takes proportionally less time. For LayoutGrid 200 wide and 40
            // high with duration 0.3, the speed is 160/0.3 ≈ 533 per second. Expanding from a
            // current width of 120 then takes 80/533 ≈ 0.15 seconds.
            var targetWidth = LayoutGrid.ActualWidth;
            var widthDifference = Math.Abs(LayoutGrid.ActualWidth - LayoutGrid.ActualHeight);
            var animationSpeed = widthDifference/ToggleAnimationDuration;
            var widthAnimation = new DoubleAnimation();
            TimeSpan duraction = TimeSpan.FromSeconds((LayoutGrid.ActualWidth - SpeakingBackground.ActualWidth)/animationSpeed);
            widthAnimation.To = targetWidth;
            widthAnimation.Duration = duraction;
            widthAnimation.Completed += ToggleExpandAnimationCompleted;
            _currentWidthAnimation = widthAnimation;
            // No From is set, so the animation starts from the width currently in effect,
            // including a value held by an earlier animation.
            SpeakingBackground.BeginAnimation(WidthProperty, widthAnimation);
            DoubleAnimation volumeContainerOpacityAnimation = new DoubleAnimation();
            volumeContainerOpacityAnimation.Duration = duraction;
            volumeContainerOpacityAnimation.To = 1;
            // Opacity fades over the same duration, so the bars appear as the background widens.
            VolumeContainer.BeginAnimation(OpacityProperty, volumeContainerOpacityAnimation);
        }

        private void ReduceControl()
        {

            var targetWidth = LayoutGrid.ActualHeight;
            var widthDifference = Math.Abs(LayoutGrid.ActualWidth - LayoutGrid.ActualHeight);
            var animationSpeed = widthDifference / ToggleAnimationDuration;
            var widthAnimation = new DoubleAnimation();
            // The remaining distance uses the Width value currently in effect, which the active
            // animation or binding supplies, less the collapsed width. With the same 200 by 40
            // grid, collapsing from 200 takes 160/533 ≈ 0.3 seconds.
            TimeSpan duraction = TimeSpan.FromSeconds((SpeakingBackground.Width - LayoutGrid.ActualHeight) / animationSpeed);
            widthAnimation.To = targetWidth;
            widthAnimation.Duration = duraction;
            widthAnimation.Completed += ToggleExpandAnimationCompleted;
            _currentWidthAnimation = widthAnimation;
            SpeakingBackground.BeginAnimation(WidthProperty, widthAnimation);
            DoubleAnimation volumeContainerOpacityAnimation = new DoubleAnimation();
            volumeContainerOpacityAnimation.Duration = duraction;
            volumeContainerOpacityAnimation.To = 0;
            VolumeContainer.BeginAnimation(OpacityProperty, volumeContainerOpacityAnimation);
        }

        private void ToggleExpandAnimationCompleted(object sender, EventArgs e)
        {
            _currentWidthAnimation = null; // 动画已完成，无需二次动画时则将 
            // Passing null removes the animations, whose held end values would otherwise mask the
            // values set next.
            SpeakingBackground.BeginAnimation(WidthProperty, null);
            VolumeContainer.BeginAnimation(OpacityProperty, null);

            // 动画结束后强行 set 布局
            if (_expanded)
            {
                // Rebinding makes the width follow LayoutGrid's size again, replacing the
                // animation's fixed target.
                SetExpandedBinding();
            }
            else
            {
                SetReducedBinding();
            }
        }

        /// <summary>
        /// The expanded width tracks LayoutGrid.ActualWidth, and the bars are fully visible.
        /// </summary>
        private void SetExpandedBinding()
        {
            Binding binding = new Binding("ActualWidth");
            binding.Source = LayoutGrid;
            SpeakingBackground.SetBinding(WidthProperty, binding);
            VolumeContainer.Opacity = 1;
        }

        /// <summary>
        /// The collapsed width tracks LayoutGrid.ActualHeight, making the background as wide as it
        /// is tall, with the bars hidden.
        /// </summary>
        private void SetReducedBinding()
        {
            Binding binding = new Binding("ActualHeight");
            binding.Source = LayoutGrid;
            SpeakingBackground.SetBinding(WidthProperty, binding);
            VolumeContainer.Opacity = 0;
        }

        private void OnLayoutGridSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // 当进程动画未完成时先取消现在的进程
            if (_currentWidthAnimation == null)
            {
                return;
            }
            // A resize invalidates the animation's To value, which came from the old size. The
            // animation is therefore cancelled, and the width jumps straight to the binding for
            // the current state.
            _currentWidthAnimation.Completed -= ToggleExpandAnimationCompleted;
            _currentWidthAnimation = null;
            SpeakingBackground.BeginAnimation(WidthProperty, null);
            VolumeContainer.BeginAnimation(OpacityProperty, null);
            // 动画结束后强行 set 布局
            if (_expanded)
            {
                SetExpandedBinding();
            }
            else
            {
                SetReducedBinding();
            }
        }


        private void UpdateVolumeLevels(uint level = 0)
        {
            // Levels 0 and 1 count as silence and use the narrow range with no scaling.
            if (level <= 1)
            {
                UpdateVolumeLevels(NotSpeakingBarMinHeight, NotSpeakingBarMaxHeight);
                return;
            }

            // Math.Max raises any level below 10 to 10. The modifier is then level/80 + 0.825, so
            // level 10 gives 0.95 and level 40 gives 1.325, with no upper limit.
            level = Math.Max(level, 10);
            var volumeModifier = (double) level / 80 + 0.825;

            UpdateVolumeLevels(IsSpeakingBarMinHeight, IsSpeakingBarMaxHeight, volumeModifier);
        }


        private void UpdateVolumeLevels(double minHeight, double maxHeight, double volumeModifier = 1)
        {
            // Each bar's top is minHeight plus a cosine-shaped share of the range, then scaled by
            // volumeModifier. For the not-speaking range, bar 0 tops out at 14 and bar 7 at about
            // 9.5.
            var delta = Math.Abs(maxHeight - minHeight);
            for (int i = 0; i < VolumeIndicatorCount; i++)
            {
                var height = VolumeIndicatorHeightModulationFunciton(i) * delta + minHeight;
                height *= volumeModifier;
                RightVolumeItems[i].BarMinHeight = minHeight;
                // BarMinHeight stays unscaled; only the top height is multiplied.
                RightVolumeItems[i].BarMaxHeight = height;
                RightVolumeItems[i].Speed = GetSpeed(minHeight, height);

                // The left collection is filled in reverse, making it the mirror image of the
                // right one: its last bar matches the right collection's first bar.
                LeftVolumeItems[VolumeIndicatorCount - i -1].BarMinHeight = minHeight;
                LeftVolumeItems[VolumeIndicatorCount - i -1].BarMaxHeight = height;
                LeftVolumeItems[VolumeIndicatorCount - i -1].Speed = GetSpeed(minHeight, height);
            }
        }


        private double GetSpeed(double minHeight, double maxHeight)
        {
            // Equal heights return 1 rather than 0. Otherwise the speed is the range divided by
            // 0.5, so a range of 9 gives 18.
            if (minHeight == maxHeight)
            {
                return 1;
            }
            return Math.Abs(maxHeight - minHeight) / 0.5;
        }


        private double VolumeIndicatorHeightModulationFunciton(int index)
        {
            // Computes 0.7 + 0.3·cos(0.33·index): index 0 gives 1.0, index 3 about 0.86, and index
            // 7 about 0.50.
            var x = 0.33 * index;
            return 0.7 + 0.3 * Math.Cos(x);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Only after this point do ToggleControlExpand calls animate instead of binding
            // directly.
            _loaded = true;
        }
    }

    /// <summary>
    /// Per-bar values written by UpdateVolumeLevels. Speed starts at 1, the same value GetSpeed
    /// returns for a flat bar.
    /// </summary>
    public class VolumeIndicatorItem : Tutor.Logic.Model.BaseModel
    {
        private double _barMaxHeight;
        private double _barMinHeight;
        private double _speed = 1;

        public double BarMaxHeight
        {
            get { return _barMaxHeight; }
            set { Set(() => BarMaxHeight, ref _barMaxHeight, value); }
        }

        public double BarMinHeight
        {
            get { return _barMinHeight; }
            set { Set(() => BarMinHeight, ref _barMinHeight, value); }
        }

        public double Speed
        {
            get { return _speed; }
            set { Set(() => Speed, ref _speed, value); }
        }
    }
}
