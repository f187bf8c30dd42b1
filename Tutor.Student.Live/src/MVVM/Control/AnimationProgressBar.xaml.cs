/*
 * User control exposing two things: an ItemFlowDirection dependency property, which defaults to
 * LeftToRight, and a Heights collection of doubles created per instance. The class itself only
 * creates that collection and never adds values to it, and its private setter keeps the instance
 * from being replaced.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Tutor.Student.MVVM.Control
{
    /// <summary>
    /// AnimationProgressBar.xaml 的交互逻辑
    /// </summary>
    public partial class AnimationProgressBar : System.Windows.Controls.UserControl
    {
        public static readonly DependencyProperty ItemFlowDirectionProperty = DependencyProperty.Register("ItemFlowDirection", typeof(FlowDirection), typeof(AnimationProgressBar), new PropertyMetadata(FlowDirection.LeftToRight));

        public ObservableCollection<double> Heights { get; private set; } = new ObservableCollection<double>();
        public AnimationProgressBar()
        {
            InitializeComponent();
        }

        public FlowDirection ItemFlowDirection
        {
            get
            {
                return (FlowDirection)GetValue(ItemFlowDirectionProperty);
            }
            set { SetValue(ItemFlowDirectionProperty, value); }
        }
    }
}
