/* The area of the small-class rooms that holds the role-play videos. */
using System.Windows.Controls;

namespace Tutor.Student.MVVM.Control
{
    public class RolePlayVideoLayoutControl : UserControl
    {
    }
}
