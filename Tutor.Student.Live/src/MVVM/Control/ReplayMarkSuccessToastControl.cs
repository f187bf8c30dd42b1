/* The container of the replay rooms for the toast that confirms a mark was added: centred, it takes no clicks. */
using System.Windows;
using System.Windows.Controls;

namespace Tutor.Student.MVVM.Control
{
    public class ReplayMarkSuccessToastControl : UserControl
    {
        public ReplayMarkSuccessToastControl()
        {
            HorizontalAlignment = HorizontalAlignment.Center;
            VerticalAlignment = VerticalAlignment.Center;
            IsHitTestVisible = false;
        }
    }
}
