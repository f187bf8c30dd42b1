/*
 * Hosts a user control whose code-behind holds only the IsMentorAllBan flag, a bool dependency
 * property that XAML bindings can read or set, with the layout built by InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace Tutor.Student.MVVM.Control
{
    /// <summary>
    /// BanScrollControl.xaml 的交互逻辑
    /// </summary>
    public partial class BanScrollControl : UserControl
    {
        public static readonly DependencyProperty IsMentorAllBanProperty =
            DependencyProperty.Register(nameof(IsMentorAllBan), typeof(bool), typeof(BanScrollControl));

        public bool IsMentorAllBan
        {
            get { return (bool)GetValue(IsMentorAllBanProperty); }
            set { SetValue(IsMentorAllBanProperty, value); }
        }

        public BanScrollControl()
        {
            InitializeComponent();
        }
    }
}
