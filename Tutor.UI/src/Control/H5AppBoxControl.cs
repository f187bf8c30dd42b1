/* The area of a room page that hosts the web views of H5 app boxes. */
using System.Windows.Controls;

namespace Tutor.UI.Control
{
    public class H5AppBoxControl : Grid
    {
    }
}
