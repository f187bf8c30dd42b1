/* The area of a room page that hosts the app box web views. */
using System.Windows.Controls;

namespace Tutor.UI.Control
{
    public class AppBoxControl : Grid
    {
    }
}
