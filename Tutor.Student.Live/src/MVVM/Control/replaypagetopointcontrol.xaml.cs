/*
 * Replay view that exposes its data context as a replay progress view model, or null if it is
 * another type.
 */
using System.Windows.Controls;
using Tutor.Student.MVVM.SubViewModel;

namespace Tutor.Student.MVVM.Control
{
    /// <summary>
    /// ReplayPageToPointControl.xaml 的交互逻辑
    /// </summary>
    public partial class ReplayPageToPointControl
    {
        public ReplayProgressSubViewModel Context => DataContext as ReplayProgressSubViewModel;

        public ReplayPageToPointControl()
        {
            InitializeComponent();
        }
    }
}
