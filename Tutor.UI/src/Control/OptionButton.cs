/* A button for one answer option of a quiz; the option it stands for is its DataContext. */
using System.Windows.Controls;

namespace Tutor.UI.Control
{
    public class OptionButton : Button
    {
    }
}
