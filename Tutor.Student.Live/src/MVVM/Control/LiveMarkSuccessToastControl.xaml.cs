/*
 * Code-behind for a toast user control that only loads its XAML content and adds no behavior.
 */
using System.Windows;
using System.Windows.Controls;

namespace Tutor.Student.MVVM.Control
{
    /// <summary>
    /// LiveMarkSuccessToastControl.xaml 的交互逻辑
    /// </summary>
    public partial class LiveMarkSuccessToastControl : UserControl
    {
        public LiveMarkSuccessToastControl()
        {
            InitializeComponent();
        }
    }
}
