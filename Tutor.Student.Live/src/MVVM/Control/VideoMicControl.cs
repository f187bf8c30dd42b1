/* The area of the large-class replay rooms where the student on the mic is shown. */
using System.Windows.Controls;

namespace Tutor.Student.MVVM.Control
{
    public class VideoMicControl : UserControl
    {
    }
}
