/* The layer behind the courseware of the replay rooms, shown while the courseware loads. */
using System.Windows.Controls;

namespace Tutor.Student.MVVM.Control
{
    public class KeynoteZoneLiveLoadingControl : UserControl
    {
    }
}
