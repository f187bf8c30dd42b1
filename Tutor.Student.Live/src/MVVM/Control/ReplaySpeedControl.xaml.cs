/*
 * Lesson-replay speed picker: a button toggles a pop-up of five speed buttons, and picking one
 * logs the click, moves the highlight, copies its label onto the button and sets the player's
 * speed. A pop-up entry's position is the index used into Speeds, so the XAML button order and the
 * list order must stay in step. A private open flag mirrors the pop-up state, so the toggle, the
 * dismissal handler and the external close call agree on it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Windows;
using System.Windows.Media;
using Tutor.Foundation.Util;
using Tutor.Logic.Frog;
using Tutor.Student.Agent;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Tutor.Student.MVVM.SubViewModel;

namespace Tutor.Student.MVVM.Control
{
    /// <summary>
    /// ReplaySpeedControl.xaml 的交互逻辑
    /// </summary>
    public partial class ReplaySpeedControl : UserControl
    {
        // The DependencyProperty
        public static readonly DependencyProperty IsNightModeProperty =
            DependencyProperty.Register("IsNightMode", typeof(bool), typeof(ReplaySpeedControl), new FrameworkPropertyMetadata(false));

        public ReplaySpeedControl()
        {
            InitializeComponent();
        }

        public ReplayProgressSubViewModel Context => DataContext as ReplayProgressSubViewModel;

        private readonly SolidColorBrush _selectedColor =
            new SolidColorBrush(Color.FromRgb(0xFF, 0x74, 0x00)).TryFreeze();
        protected readonly List<double> Speeds = new List<double>(){0.8, 1, 1.25, 1.5, 2};

        public int CurSpeedIndex
        {
            get => _curSpeedIndex;
            // The old child is looked up through _curSpeedIndex before it is overwritten, so the
            // previous highlight is cleared first. An index beyond the five children fails in the
            // Children indexer.
            set
            {
                var originCtrl = SpeedListStackPanel.Children[_curSpeedIndex] as Button;
                var newCtrl = SpeedListStackPanel.Children[value] as Button;

                Contract.Assume(originCtrl != null, "originCtrl != null");
                Contract.Assume(newCtrl != null, "newCtrl != null");

                originCtrl.Foreground = Brushes.White;
                newCtrl.Foreground = _selectedColor;
                SpeedButton.Content = newCtrl.Content;

                _curSpeedIndex = value;
            }
        }

        public double CurrentSpeed => Speeds[CurSpeedIndex];

        private int _curSpeedIndex;


        //  
        //  一度播放速度：0.8X、1.0X、1.25X、1.5X、2.0X
        //  一度是否是黑夜模式：是、否，默认否
        //  
        public bool IsNightMode
        {
            get => (bool) GetValue(IsNightModeProperty);
            set => SetValue(IsNightModeProperty, value);
        }

        protected void OnPlaySpeedChanged(object sender, RoutedEventArgs e)
        {
            // The click is logged before any check, so it is recorded even when the current speed
            // is picked again.
            FrogHelper.AddFrogItem(
                LiveFrogHelper
                    .CurrentFrogEnv(null)
                    .Click("speedPlay"),
                0,
                null);

            var button = sender as Button;
            if (button == null) return;

            var content = button.Content as string;
            Contract.Assume(content != null, "content != null");

            // Drops the trailing X: "1.25X" becomes 1.25, which IndexOf finds at index 2. A label
            // not in Speeds gives -1 and nothing changes.
            var value = double.Parse(content.Substring(0, content.Length - 1), System.Globalization.CultureInfo.InvariantCulture);
            var index = Speeds.IndexOf(value);
            // Picking the current speed returns here and leaves the pop-up open.
            if (index == -1 || _curSpeedIndex == index) return;

            CurSpeedIndex = index;

            var player = Context.Player;
            player?.SetPlaySpeed((float) Speeds[index]);

// Close speed popup view
            SpeedPopup.IsOpen = false;
        }
        
        /// <summary>
        ///   PlayerSettingWidget 调用，如果自己已经打开，就返回 true。
        /// </summary>
        /// <returns></returns>
        public bool OnPlaySpeedButtonKillFocus()
        {
            // Returns the flag as it was before closing, so the caller learns whether this pop-up
            // was open.
            var result = _speedPopupOpen;

            if (_speedPopupOpen)
            {
                _speedPopupOpen = false;
                SpeedPopup.IsOpen = _speedPopupOpen;
            }

            return result;
        }

        protected void OnSpeedButtonClick(object sender, RoutedEventArgs e)
        {
            // Flips the flag rather than reading IsOpen. The Closed handler keeps the flag in step
            // with outside dismissals.
            _speedPopupOpen = !_speedPopupOpen;
            SpeedPopup.IsOpen = _speedPopupOpen;
        }

        /// <summary>
        /// StaysOpen is false, so pressing SpeedButton while the pop-up is open first closes it and
        /// then runs the click. Leaving the flag true in that case lets the click toggle it to
        /// false. Clearing it here would make the click reopen the pop-up.
        /// </summary>
        protected void OnSpeedPopupClosed(object sender, EventArgs e)
        {
            // 播放速度在最外层的 Click 手势会响应并打开菜单
            // 刚好 powerPoint 的手势没有什么响应，所以中转一次
            // 这里判断一下是否是用户触发动作，还是播放速度打开菜单
            if (SpeedButton.IsPressed) return;
            _speedPopupOpen = false;
        }

        private bool _speedPopupOpen;
    }
}
