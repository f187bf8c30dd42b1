/* The container of the replay rooms for the toast that confirms a mark was added. */
using System.Windows.Controls;

namespace Tutor.Student.MVVM.Control
{
    public class ReplayMarkSuccessToastControl : UserControl
    {
    }
}
