/* A toggle button of the image tool bars; its look comes from the style it is given. */
using System.Windows.Controls.Primitives;

namespace Tutor.UI.Control
{
    public class ImageToggleButton : ToggleButton
    {
    }
}
