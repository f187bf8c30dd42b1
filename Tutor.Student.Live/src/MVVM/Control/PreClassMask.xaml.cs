/*
 * Drives an overlay that shows an image and a status message chosen by whether the teacher is in
 * the room and whether class has started. Construction and every change to either flag call
 * RefreshState, which first detaches the countdown handler and then redraws. With the teacher
 * present before class, a one-second TimerCenter handler keeps a minutes:seconds countdown to
 * StartTime up to date until KillTimer runs. With the teacher present after the start,
 * RefreshState only stops the countdown and leaves the texts and image as they were.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Tutor.Foundation.Util;

namespace Tutor.Student.MVVM.Control
{
    /// <summary>
    /// PreClassMask.xaml 的交互逻辑
    /// </summary>
    public partial class PreClassMask : UserControl
    {
        /// <summary>
        /// StartTime has no change callback, so a new value is picked up only by the next
        /// RefreshState or countdown tick.
        /// </summary>
        public static readonly DependencyProperty StartTimeProperty = DependencyProperty.Register("StartTime",
            typeof(DateTime), typeof(PreClassMask));

        public static readonly DependencyProperty TeacherInRoomProperty =
            DependencyProperty.Register("TeacherInRoom", typeof (bool), typeof (PreClassMask),
                new FrameworkPropertyMetadata(TeacherInRoomChanged));

        public static readonly DependencyProperty ClassStartedProperty =
            DependencyProperty.Register("ClassStarted", typeof (bool), typeof (PreClassMask),
                new FrameworkPropertyMetadata(ClassStartedChanged));

        public PreClassMask()
        {
            InitializeComponent();
            // Runs with both flags at their default false, so a new control starts in the
            // before-class, no-teacher state.
            RefreshState();
        }

        public DateTime StartTime
        {
            get { return (DateTime)GetValue(StartTimeProperty); }
            set { SetValue(StartTimeProperty, value); }
        }

        public bool TeacherInRoom
        {
            get { return (bool) GetValue(TeacherInRoomProperty); }
            set { SetValue(TeacherInRoomProperty, value);}
        }

        /// <summary>
        /// The as-cast skips any object that is not a PreClassMask; ClassStartedChanged works the
        /// same way.
        /// </summary>
        private static void TeacherInRoomChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as PreClassMask)?.RefreshState();
        }

        public bool ClassStarted
        {
            get { return (bool) GetValue(ClassStartedProperty); }
            set { SetValue(ClassStartedProperty, value);}
        }

        private static void ClassStartedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as PreClassMask)?.RefreshState();
        }

        private void StartClassCountdownIfNeeded()
        {
            // At or past StartTime the zero countdown is written once and no handler is
            // registered.
            var timeSpan = StartTime - TimeManager.Now;
            if (timeSpan.TotalSeconds <= 0)
            {
                timeSpan = TimeSpan.Zero;
                PreClassContent.Text = "老师已经进入教室";
                PreClassLeftTimePrefix.Text = ", 距离开始上课还有";
                PreClassLeftTime.Text = " 00:00";
            }
            else
            {
                // On this path the texts are written by the first tick, not here.
                TimerCenter.AddOneSecondElapsedHandler(OnPreClassElapsed);
            }
        }

        private void OnPreClassElapsed(object sender, EventArgs eventArgs)
        {
            // Posts the update to the control's Dispatcher so the text blocks are changed on the
            // thread that owns them, whatever thread the tick arrives on.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                var timeSpan = StartTime - TimeManager.Now;
                if (timeSpan.TotalSeconds <= 0)
                {
                    timeSpan = TimeSpan.Zero;
                }

                PreClassContent.Text = "老师已经进入教室";
                PreClassLeftTimePrefix.Text = ", 距离开始上课还有";
                // Minutes are the whole TotalMinutes, so they can exceed 59: 125 s left gives "
                // 02:05" and 75 minutes gives " 75:00". After the start passes, every tick shows "
                // 00:00" while the handler stays attached.
                PreClassLeftTime.Text = string.Format(" {0:00}:{1:00}", (int)timeSpan.TotalMinutes, timeSpan.Seconds);
            }));
        }

        private void RefreshState()
        {
            // Detaching before any branch stops the countdown when leaving the teacher-present,
            // before-class state, and keeps re-entering it from adding a second registration.
            KillTimer();

            if (TeacherInRoom)
            {
                if (!ClassStarted)
                {
                    // 上课前老师在教室
                    DisplayImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Tutor.Student.Live;component/Resource/Image/preclass.teacherinroom.monkey.png"));
                    StartClassCountdownIfNeeded();
                }
            }
            else
            {
                if (ClassStarted)
                {
                    // 上课中，老师离开
                    string content = "老师暂时离开教室，请耐心等待";
                    // Clearing the prefix and the value removes any countdown left from the
                    // before-class state.
                    PreClassContent.Text = content;
                    PreClassLeftTimePrefix.Text = string.Empty;
                    PreClassLeftTime.Text = string.Empty;

                    DisplayImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Tutor.Student.Live;component/Resource/Image/inclass.noteacher.monkey.png"));
                }
                else
                {
                    // 上课前，老师没到
                    string content = "老师还没来";
                    PreClassContent.Text = content;
                    PreClassLeftTimePrefix.Text = string.Empty;
                    PreClassLeftTime.Text = string.Empty;

                    DisplayImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Tutor.Student.Live;component/Resource/Image/preclass.noteacher.monkey.png"));
                }
            }
        }

        protected void KillTimer()
        {
            TimerCenter.RemoveOneSecondElapsedHandler(OnPreClassElapsed);
        }

        private void PreClassMask_OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Detaches the countdown handler so TimerCenter no longer calls into this control.
            KillTimer();
        }
    }
}
