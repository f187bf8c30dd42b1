/*
 * Persistent notification cell with no logic beyond loading its XAML.
 */
using System.Windows.Controls;

namespace Tutor.Student.MVVM.Control
{
    /// <summary>
    /// LargeMentorNotificationPersistentCell.xaml 的交互逻辑
    /// </summary>
    public partial class LargeMentorNotificationPersistentCell : UserControl
    {
        public LargeMentorNotificationPersistentCell()
        {
            InitializeComponent();
        }
    }
}
