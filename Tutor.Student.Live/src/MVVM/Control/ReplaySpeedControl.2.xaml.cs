/*
 * Lets the viewer pick a replay speed from a popup list of buttons. A clicked button's text, minus
 * its last character, is parsed and looked up in Speeds. A new index recolours the buttons, copies
 * the label to SpeedButton, sets the player speed and closes the popup. _speedPopupOpen mirrors
 * the popup's open state across the toggle click, the popup's closed event and the focus-loss
 * call.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Tutor.Logic.Frog;
using Tutor.Logic.Frog.Common;
using Tutor.Student.Agent;
using Tutor.Student.MVVM.SubViewModel;

namespace Tutor.Student.MVVM.Control
{
    /// <summary>
    /// ReplaySpeedControl.xaml 的交互逻辑
    /// </summary>
    public partial class ReplaySpeedControl
    {
        #region Private member
        /// <summary>
        /// Foreground of the selected speed entry; the previously selected entry is reset to white.
        /// </summary>
        private readonly SolidColorBrush _selectedColor = new SolidColorBrush(Color.FromRgb(255, 116, 0));
        #endregion

        #region Dependency properties

        public static readonly DependencyProperty IsNightModeProperty =
            DependencyProperty.Register("IsNightMode",
                typeof(bool),
                typeof(ReplaySpeedControl),
                new FrameworkPropertyMetadata(false));
        #endregion

        #region Property list

        private int _curSpeedIndex;
        public int CurSpeedIndex
        {
            get { return _curSpeedIndex; }
            set
            {
                // The same index picks a child of SpeedListStackPanel here and an entry of Speeds
                // in CurrentSpeed, so the buttons must be laid out in the same order as Speeds.
                var preBtn = SpeedListStackPanel.Children[_curSpeedIndex] as System.Windows.Controls.Button;
                var curBtn = SpeedListStackPanel.Children[value] as System.Windows.Controls.Button;
                preBtn.Foreground = Brushes.White;
                curBtn.Foreground = _selectedColor;
                SpeedButton.Content = curBtn.Content;
                _curSpeedIndex = value;
            }
        }

        /// <summary>
        /// Index order matters. _curSpeedIndex starts at 0, so CurrentSpeed reports 0.8 until
        /// CurSpeedIndex is set.
        /// </summary>
        protected readonly List<double> Speeds = new List<double> { 0.8, 1, 1.25, 1.5, 2 };
        public double CurrentSpeed { get { return Speeds[CurSpeedIndex]; } }

        private bool _speedPopupOpen;

        // 夜览模式
        public bool IsNightMode
        {
            get
            {
                return (bool)GetValue(IsNightModeProperty);
            }
            set
            {
                SetValue(IsNightModeProperty, value);
            }
        }

        #endregion

        #region Public interface
        public ReplayProgressSubViewModel Context
        {
            get { return DataContext as ReplayProgressSubViewModel; }
        }

        public ReplaySpeedControl()
        {
            InitializeComponent();
        }
        #endregion

        #region Event handler
        protected void OnPlaySpeedChanged(object sender, RoutedEventArgs e)
        {
            // The click is recorded before any check, so it is logged even when the speed turns
            // out unchanged or unknown.
            var frogBtn = LiveFrogHelper.CurrentFrogEnv().Click("speedPlay");
            FrogHelper.AddFrogItem(frogBtn);

            var btn = sender as System.Windows.Controls.Button;
            if (btn == null)
            {
                return;
            }

            var content = btn.Content as string;
            // The last character of the label is dropped before parsing, so a label of "1.25" plus
            // one suffix character becomes 1.25.
            var speed = double.Parse(content.Substring(0, content.Length - 1));

            // IndexOf compares doubles exactly, and the listed values parse back exactly. Both an
            // unknown speed and the current one return early, which leaves the popup open.
            var speedIndex = Speeds.IndexOf(speed);
            if (speedIndex == -1 || (_curSpeedIndex == speedIndex))
            {
                return;
            }
            CurSpeedIndex = speedIndex;
            // With no player, only the on-screen selection changes.
            Context.Player?.SetPlaySpeed((float)Speeds[speedIndex]);
            SpeedPopup.IsOpen = false;
        }

        public bool OnPlaySpeedButtonKillFocus()
        {
            // Reports whether the popup was open before this call, so the caller can tell that a
            // popup was just dismissed.
            var retOpenPopup = _speedPopupOpen;
            if (_speedPopupOpen)
            {
                // 设置速度按钮失去焦点的时候, 最好把速度弹出窗口也关闭掉
                _speedPopupOpen = false;
                SpeedPopup.IsOpen = _speedPopupOpen;
            }

            return retOpenPopup;
        }

        protected void OnSpeedButtonClick(object sender, RoutedEventArgs e)
        {
            _speedPopupOpen = !_speedPopupOpen;
            SpeedPopup.IsOpen = _speedPopupOpen;
        }

        protected void OnSpeedPopupClosed(object sender, System.EventArgs e)
        {
            // If the popup closed because SpeedButton was pressed, the flag stays true, so the
            // following click toggles it to false and the popup stays shut instead of reopening.
            if (SpeedButton.IsPressed)
            {
                return;
            }
            _speedPopupOpen = false;
        }
        #endregion
    }
}
