/*
 * Shows a window as a dialog and reports whether a window is showing.
 */
using System.Windows;

namespace Tutor.Student.MVVM.View
{
    public interface IPopUpWindowService
    {
        bool WindowShowing { get; }

        void ShowDialog(Window window);
    }
}
