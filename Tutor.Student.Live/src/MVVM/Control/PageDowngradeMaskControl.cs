/* The mask laid over the courseware of the rooms when a page is shown in a simpler form. */
using System.Windows.Controls;

namespace Tutor.Student.MVVM.Control
{
    public class PageDowngradeMaskControl : UserControl
    {
    }
}
