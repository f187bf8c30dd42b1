/*
 * Replay progress bar that takes the mark list as a bindable property and passes the slider's mark
 * hover events on to handlers set from outside. MouseEnterMark and MouseLeaveMark are dependency
 * properties holding delegates, so handlers can be supplied through bindings or XAML. The slider's
 * own mark events are forwarded to them unchanged.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Tutor.Foundation.Json;
using Tutor.Student.MVVM.SubViewModel;

namespace Tutor.Student.MVVM.Control
{
    /// <summary>
    /// ReplayProgressControl.xaml 的交互逻辑
    /// </summary>
    public partial class ReplayProgressControl
    {
        /// <summary>
        /// The default collection is created once with the metadata, so every control left at the
        /// default shares it. Replacing the property triggers measure and arrange, but adding to or
        /// removing from the collection does not.
        /// </summary>
        public static readonly DependencyProperty MarkInfosProperty = DependencyProperty.Register(
            "MarkInfos",
            typeof(ObservableCollection<ReplayMarkInfoVo>),
            typeof(ReplayProgressControl),
            new FrameworkPropertyMetadata(new ObservableCollection<ReplayMarkInfoVo>())
            {
                AffectsMeasure = true,
                AffectsArrange = true
            });

        public ObservableCollection<ReplayMarkInfoVo> MarkInfos
        {
            get => (ObservableCollection<ReplayMarkInfoVo>)GetValue(MarkInfosProperty);
            set => SetValue(MarkInfosProperty, value);
        }

        /// <summary>
        /// Signature of the mark hover handlers the MouseEnterMark and MouseLeaveMark properties
        /// hold.
        /// </summary>
        public delegate void MarkMouseEventHandler(object sender, MarkMouseEventArgs args);

        /// <summary>
        /// The registration field is private, so the handler can be read or set only through the
        /// MouseEnterMark wrapper.
        /// </summary>
        private static readonly DependencyProperty MouseEnterMarkProperty = DependencyProperty.Register(
            "MouseEnterMark",
            typeof(MarkMouseEventHandler),
            typeof(ReplayProgressControl),
            new PropertyMetadata());

        public MarkMouseEventHandler MouseEnterMark
        {
            get => (MarkMouseEventHandler)GetValue(MouseEnterMarkProperty);
            set => SetValue(MouseEnterMarkProperty, value);
        }

        private static readonly DependencyProperty MouseLeaveMarkProperty = DependencyProperty.Register(
            "MouseLeaveMark",
            typeof(MarkMouseEventHandler),
            typeof(ReplayProgressControl),
            new PropertyMetadata());

        public MarkMouseEventHandler MouseLeaveMark
        {
            get => (MarkMouseEventHandler)GetValue(MouseLeaveMarkProperty);
            set => SetValue(MouseLeaveMarkProperty, value);
        }

        public ReplayProgressSubViewModel Context => DataContext as ReplayProgressSubViewModel;

        public ReplayProgressControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Passes the original sender and arguments through; if no handler is set, the event is
        /// dropped.
        /// </summary>
        private void ReplaySlider_OnMouseEnterMark(object sender, MarkMouseEventArgs args)
        {
            MouseEnterMark?.Invoke(sender, args);
        }

        private void ReplaySlider_OnMouseLeaveMark(object sender, MarkMouseEventArgs args)
        {
            MouseLeaveMark?.Invoke(sender, args);
        }
    }
}
