/*
 * Wraps a replay slider and re-raises its input as bubbling routed events with replay-specific
 * data. A press on the slider's repeat buttons is turned into a time by scaling the press's x
 * offset against TotalNpt. Thumb drag start and end are forwarded as plain events. Mouse enter,
 * leave and left-button-down on mark shapes are forwarded together with the originating shape.
 * TotalNpt, CurrentNpt and MarkInfos are dependency properties that bind the length, position and
 * marks.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Tutor.Foundation.Json;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;

namespace Tutor.Student.MVVM.Control
{
    /// <summary>
    /// TutorialReplaySlider.xaml 的交互逻辑
    /// </summary>
    public partial class TutorialReplaySlider
    {
        #region Public Event RepeatButtonPreviewMouseLeftButtonDown

        /// <summary>
        /// Handlers receive the time computed from the press position in
        /// SliderMouseLeftButtonDownEventArgs.
        /// </summary>
        public delegate void RepeatButtonPreviewMouseLeftButtonDownHandler(object sender, SliderMouseLeftButtonDownEventArgs e);

        /// <summary>
        /// With bubble routing, any ancestor element can handle the event as well as direct
        /// subscribers.
        /// </summary>
        private static readonly RoutedEvent RepeatButtonPreviewMouseLeftButtonDownEvent = EventManager.RegisterRoutedEvent(
            "RepeatButtonPreviewMouseLeftButtonDown", RoutingStrategy.Bubble,
            typeof(RepeatButtonPreviewMouseLeftButtonDownHandler), typeof(TutorialReplaySlider));

        /// <summary>
        /// The CLR event only adds and removes handlers on the routed event; no separate delegate
        /// list is kept.
        /// </summary>
        public event RepeatButtonPreviewMouseLeftButtonDownHandler RepeatButtonPreviewMouseLeftButtonDown
        {
            add { AddHandler(RepeatButtonPreviewMouseLeftButtonDownEvent, value); }
            remove { RemoveHandler(RepeatButtonPreviewMouseLeftButtonDownEvent, value); }
        }

        #endregion

        #region Public Event DragCompleted

        /// <summary>
        /// Handlers get plain RoutedEventArgs: the thumb's drag deltas are not passed on.
        /// </summary>
        public delegate void DragCompletedHandler(object sender, RoutedEventArgs e);

        private static readonly RoutedEvent DragCompletedEvent = EventManager.RegisterRoutedEvent(
            "DragCompleted", RoutingStrategy.Bubble,
            typeof(DragCompletedHandler), typeof(TutorialReplaySlider));

        public event DragCompletedHandler DragCompleted
        {
            add { AddHandler(DragCompletedEvent, value); }
            remove { RemoveHandler(DragCompletedEvent, value); }
        }

        #endregion

        #region Public Event DragStarted

        public delegate void DragStartedHandler(object sender, RoutedEventArgs e);

        /// <summary>
        /// Both the routed event and its CLR wrapper are named DragStated, so handlers must be
        /// attached under that name; only the delegate type is called DragStartedHandler.
        /// </summary>
        private static readonly RoutedEvent DragStatedEvent = EventManager.RegisterRoutedEvent(
            "DragStated", RoutingStrategy.Bubble,
            typeof(DragStartedHandler), typeof(TutorialReplaySlider));

        public event DragStartedHandler DragStated
        {
            add { AddHandler(DragStatedEvent, value); }
            remove { RemoveHandler(DragStatedEvent, value); }
        }

        #endregion

        #region Public Event MouseEnterMark

        /// <summary>
        /// One delegate type serves the mouse-enter, mouse-leave and left-button-down mark events.
        /// </summary>
        public delegate void MarkMouseEventHandler(object sender, MarkMouseEventArgs e);

        private static readonly RoutedEvent MouseEnterMarkEvent = EventManager.RegisterRoutedEvent(
            "MouseEnterMark", RoutingStrategy.Bubble,
            typeof(MarkMouseEventHandler), typeof(TutorialReplaySlider));

        public event MarkMouseEventHandler MouseEnterMark
        {
            add { AddHandler(MouseEnterMarkEvent, value); }
            remove { RemoveHandler(MouseEnterMarkEvent, value); }
        }

        #endregion Public Event MouseEnterMark

        #region Public Event MouseLeaveMark

        /// <summary>
        /// Uses the same MarkMouseEventHandler type, but the args carry no Point, as
        /// Grid_MouseLeave shows.
        /// </summary>
        private static readonly RoutedEvent MouseLeaveMarkEvent = EventManager.RegisterRoutedEvent(
            "MouseLeaveMark", RoutingStrategy.Bubble,
            typeof(MarkMouseEventHandler), typeof(TutorialReplaySlider));

        public event MarkMouseEventHandler MouseLeaveMark
        {
            add { AddHandler(MouseLeaveMarkEvent, value); }
            remove { RemoveHandler(MouseLeaveMarkEvent, value); }
        }

        #endregion Public Event MouseLeaveMark

        #region Public Event MarkMouseLeftButtonDown

        /// <summary>
        /// Raised from Grid_MouseLeftButtonDown with the clicked shape as OriginSource.
        /// </summary>
        private static readonly RoutedEvent MarkMouseLeftButtonDownEvent = EventManager.RegisterRoutedEvent(
            "MarkMouseLeftButtonDown", RoutingStrategy.Bubble,
            typeof(MarkMouseEventHandler), typeof(TutorialReplaySlider));

        public event MarkMouseEventHandler MarkMouseLeftButtonDown
        {
            add
            {
                AddHandler(MarkMouseLeftButtonDownEvent, value);
            }
            remove
            {
                RemoveHandler(MarkMouseLeftButtonDownEvent, value);
            }
        }

        #endregion Public Event MarkMouseLeftButtonDown

        #region Public Dependency Properties

        /// <summary>
        /// 注册一个依赖属性 TotalNpt, 存储回放会话的总长度。
        /// </summary>
        public static readonly DependencyProperty TotalNptProperty =
            DependencyProperty.Register("TotalNpt",
                typeof(long),
                typeof(TutorialReplaySlider),
                new FrameworkPropertyMetadata((long)0));

        /// <summary>
        /// Gets or sets a value that indicates the total Npt of current actvie connection.
        /// </summary>
        public long TotalNpt
        {
            get
            {
                return (long)GetValue(TotalNptProperty);
            }
            set
            {
                SetValue(TotalNptProperty, value);
            }
        }

        /// <summary>
        /// 注册一个依赖属性 CurrentNpt, 存储回放会话的当前长度。
        /// </summary>
        public static readonly DependencyProperty CurrentNptProperty =
            DependencyProperty.Register("CurrentNpt",
                typeof(long),
                typeof(TutorialReplaySlider),
                new PropertyMetadata((long)0));

        /// <summary>
        /// Gets or sets a value which indicates the current Npt of current active connection.
        /// </summary>
        public long CurrentNpt
        {
            get
            {
                return (long)GetValue(CurrentNptProperty);
            }
            set
            {
                SetValue(CurrentNptProperty, value);
            }
        }

        /// <summary>
        /// The metadata default is a single collection instance shared by every slider that never
        /// sets its own. AffectsMeasure and AffectsArrange rerun layout only when the property's
        /// collection reference is replaced, not when items are added or removed.
        /// </summary>
        public static readonly DependencyProperty MarkInfosProperty =
            DependencyProperty.Register("MarkInfos",
                typeof(ObservableCollection<ReplayMarkInfoVo>),
                typeof(TutorialReplaySlider),
                new FrameworkPropertyMetadata(new ObservableCollection<ReplayMarkInfoVo>())
                { AffectsMeasure = true, AffectsArrange = true });

        public ObservableCollection<ReplayMarkInfoVo> MarkInfos
        {
            get { return (ObservableCollection<ReplayMarkInfoVo>)GetValue(MarkInfosProperty); }
            set { SetValue(MarkInfosProperty, value); }
        }

        #endregion

        public TutorialReplaySlider()
        {
            // This gives each instance its own collection, so marks added to one slider cannot
            // appear in another through the shared default. SetCurrentValue lets a later binding
            // or local value still take over.
            SetCurrentValue(MarkInfosProperty, new ObservableCollection<ReplayMarkInfoVo>());
            InitializeComponent();
        }

        private void RepeatButton_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The time is the x offset over the slider width times TotalNpt. For example, a press
            // 150 px into a 600 px slider with TotalNpt 1,200,000 yields 300,000. The press is not
            // marked handled, so the repeat button still processes it.
            var position = e.GetPosition(ControlSlider);
            var time = position.X / ControlSlider.ActualWidth * TotalNpt;
            RaiseEvent(new SliderMouseLeftButtonDownEventArgs()
            {
                RoutedEvent = RepeatButtonPreviewMouseLeftButtonDownEvent,
                Time = (long)time
            });
        }

        private void ReplaySlider_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            // Forwards the thumb's drag end as this control's DragCompleted without the drag
            // deltas.
            RaiseEvent(new RoutedEventArgs() { RoutedEvent = DragCompletedEvent });
        }

        private void ReplaySlider_DragStarted(object sender, DragStartedEventArgs e)
        {
            // Forwards the thumb's drag start under the DragStated routed event.
            RaiseEvent(new RoutedEventArgs() { RoutedEvent = DragStatedEvent });
        }

        private void Grid_MouseEnter(object sender, MouseEventArgs e)
        {
            // The sender is cast directly to SliderMarkShape, so these handlers must only be
            // attached to such shapes. Any other sender throws InvalidCastException.
            var seg = (SliderMarkShape)sender;
            RaiseEvent(new MarkMouseEventArgs()
            {
                Point = seg.TranslatePoint(new Point(0, 0), ControlSlider),
                Device = e.MouseDevice,
                OriginSource = sender,
                RoutedEvent = MouseEnterMarkEvent
            });
        }

        private void Grid_MouseLeave(object sender, MouseEventArgs e)
        {
            // The leave args leave Point at its default; only the device and the originating shape
            // are passed.
            RaiseEvent(new MarkMouseEventArgs() { Device = e.MouseDevice, OriginSource = sender, RoutedEvent = MouseLeaveMarkEvent });
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The button-down args likewise carry only the mouse device and shape. The original
            // event is not marked handled.
            RaiseEvent(new MarkMouseEventArgs() { Device = e.MouseDevice, OriginSource = sender, RoutedEvent = MarkMouseLeftButtonDownEvent });
        }
    }
}
