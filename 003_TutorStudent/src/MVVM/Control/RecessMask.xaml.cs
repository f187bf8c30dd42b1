/*
 * A break-time overlay whose Context gives its DataContext as a LargeRecessSubViewModel, or null
 * when the DataContext is any other type.
 */
using System.Windows.Controls;
using Tutor.Student.MVVM.SubViewModel;

namespace Tutor.Student.MVVM.Control
{
    /// <summary>
    /// 下课遮罩
    /// </summary>
    public partial class RecessMask : UserControl
    {
        public RecessMask()
        {
            InitializeComponent();
        }

        public LargeRecessSubViewModel Context => DataContext as LargeRecessSubViewModel;
    }
}
