/*
 * Overlay that covers a panel before class or while the teacher is out, showing a picture and a
 * status line. When the teacher is in and class has not begun, it counts down to StartTime once a
 * second through TimerCenter. Callers use the static Show and Hide: Show clears earlier masks,
 * adds a new one, disables the panel's parent and raises the panel's z-order. Hide re-enables the
 * parent, unregisters each mask's tick handler and removes the masks.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Tutor.Foundation.Util;

namespace Tutor.UI.Control
{
    /// <summary>
    /// PreClassMask.xaml 的交互逻辑
    /// </summary>
    public partial class PreClassMask
    {
        private bool _teacherInRoom;

        public long StartTime
        {
            get;
            set;
        }

        /// <summary>
        /// The setter checks ClassStarted first, so ClassStarted must already be set when this is
        /// assigned; once class has started the same picture is used whatever the value.
        /// </summary>
        public bool TeacherInRoom
        {
            get
            {
                return this._teacherInRoom;
            }
            set
            {
                this._teacherInRoom = value;

                if (this.ClassStarted)
                {
                    this.DisplayImage.Source = new BitmapImage(new Uri("pack://application:,,,/Tutor.UI;component/Control/Resource/inclass.noteacher.monkey.png"));
                    return;
                }

                if (value)
                {
                    this.DisplayImage.Source = new BitmapImage(new Uri("pack://application:,,,/Tutor.UI;component/Control/Resource/preclass.teacherinroom.monkey.png"));
                }
                else
                {
                    this.DisplayImage.Source = new BitmapImage(new Uri("pack://application:,,,/Tutor.UI;component/Control/Resource/preclass.noteacher.monkey.png"));
                }
            }
        }

        public bool ClassStarted
        {
            get;
            set;
        }

        /// <summary>
        /// Interval in milliseconds. KillTimer passes this same value and handler when
        /// unregistering.
        /// </summary>
        private double OneSecondInterval = 1000.0d;

        public PreClassMask(Panel placement, long startTime, bool teacherInRoom, bool classStarted, Brush background = null, double opacity = 1)
        {
            InitializeComponent();

            this.StartTime = startTime;
            // ClassStarted is set before TeacherInRoom because the TeacherInRoom setter reads it
            // to choose the picture.
            this.ClassStarted = classStarted;
            this.TeacherInRoom = teacherInRoom;
            this.DataContext = this;

            this.LayoutRoot.Background = background ?? new SolidColorBrush(Colors.White);
            this.LayoutRoot.Opacity = opacity;

            // Teacher present with class started sets no text. Teacher absent sets a waiting
            // message and clears both countdown runs.
            if (this.TeacherInRoom)
            {
                if (!this.ClassStarted)
                {
                    this.StartClassCountdownIfNeeded();

                    return;
                }
            }
            else
            {
                if (this.ClassStarted)
                {
                    const string message = "老师暂时离开教室，请耐心等待";
                    this.PreClassContent.Text = message;
                    this.PreClassLeftTimePrefix.Text = string.Empty;
                    this.PreClassLeftTime.Text = string.Empty;
                    return;
                }
                else
                {
                    const string message = "老师还没来";
                    this.PreClassContent.Text = message;
                    this.PreClassLeftTimePrefix.Text = string.Empty;
                    this.PreClassLeftTime.Text = string.Empty;
                    return;
                }
            }
        }

        private void StartClassCountdownIfNeeded()
        {
            // If the start time has passed, the text is written once as 00:00 and no timer is
            // registered; otherwise the tick handler fills the text in from the first tick.
            var ts = TimeManager.UnixTimeStampToDateTime(this.StartTime) - TimeManager.Now;
            if (ts.TotalSeconds <= 0)
            {
                ts = TimeSpan.Zero;

                this.PreClassContent.Text = "老师已经进入教室";
                this.PreClassLeftTimePrefix.Text = ", 距离开始上课还有";
                this.PreClassLeftTime.Text = " 00:00";
            }
            else
            {
                TimerCenter.AddElapsedHandler(this.OneSecondInterval, this.OnPreClassElapsed);
            }
        }

        private void OnPreClassElapsed(object sender, System.Timers.ElapsedEventArgs elapsedEventArgs)
        {
            // The timer raises Elapsed off the UI thread, so the Run texts are updated through the
            // Dispatcher.
            this.Dispatcher.BeginInvoke(new Action(() => {

                var ts = TimeManager.UnixTimeStampToDateTime(this.StartTime) - TimeManager.Now;
                if (ts.TotalSeconds <= 0)
                {
                    ts = TimeSpan.Zero;
                }

                this.PreClassContent.Text = "老师已经进入教室";
                this.PreClassLeftTimePrefix.Text = ", 距离开始上课还有";
                // Minutes are total minutes and are not capped at 59: 125 seconds left gives
                // TotalMinutes 2.08, cut to 2, and Seconds 5, showing 02:05, while 75 minutes left
                // shows 75:00. Past the start time each tick shows 00:00 until KillTimer.
                this.PreClassLeftTime.Text = string.Format(" {0:00}:{1:00}", (int)ts.TotalMinutes, ts.Seconds);

            }));
        }

        public void KillTimer()
        {
            TimerCenter.RemoveElapsedHandler(this.OneSecondInterval, this.OnPreClassElapsed);
        }

        public static void Show(Panel placement, long startTime, bool teacherInRoom, bool classStarted, Brush background = null, double opacity = 1)
        {
            if (placement == null)
            {
                return;
            }

            UIElement oldMask = null;
            foreach (var child in placement.Children)
            {
                if (child is PreClassMask)
                {
                    oldMask = child as UIElement;
                    break;
                }
            }

            if (oldMask != null)
            {
                ((PreClassMask)oldMask).KillTimer();
                placement.Children.Remove(oldMask);
            }

			// Hide re-enables the parent and unregisters the timers of any remaining masks before
			// the new mask disables the parent again.
			Hide(placement);

			var mask = new PreClassMask(placement, startTime, teacherInRoom, classStarted, background, opacity);

			placement.Children.Add(mask);

            var rootElement = placement.Parent as UIElement;
            if (rootElement != null)
            {
                rootElement.IsHitTestVisible = false;
                rootElement.IsEnabled = false;
            }

            // The high z-index draws the placement panel above its siblings, so the mask covers
            // them.
            Panel.SetZIndex(placement, 10000);
        }

        public static void Hide(Panel placement)
        {
            if (placement == null)
            {
                return;
            }

            var rootElement = placement.Parent as UIElement;
            if (rootElement != null)
            {
                rootElement.IsHitTestVisible = true;
                rootElement.IsEnabled = true;
            }

            // Masks are gathered first and removed afterwards because Children cannot be changed
            // while it is being enumerated.
            var pms = new System.Collections.Generic.List<PreClassMask>();
            foreach (var obj in placement.Children)
            {
                if (obj is PreClassMask)
                {
                    pms.Add(obj as PreClassMask);
                    (obj as PreClassMask).KillTimer();
                }
            }

            foreach (var pm in pms)
            {
                placement.Children.Remove(pm);
            }

        }
    }
}
