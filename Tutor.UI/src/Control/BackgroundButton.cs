/* A button whose look is its background, such as the update button of the about window. */
using System.Windows.Controls;

namespace Tutor.UI.Control
{
    public class BackgroundButton : Button
    {
    }
}
