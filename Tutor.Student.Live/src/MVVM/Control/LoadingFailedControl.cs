/* A "loading failed" area of the rank views; the refresh commands take it as their parameter. */
using System.Windows.Controls;

namespace Tutor.Student.MVVM.Control
{
    public class LoadingFailedControl : UserControl
    {
    }
}
