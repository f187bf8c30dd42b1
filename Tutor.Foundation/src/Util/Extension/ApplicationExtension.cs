/*
 * The window of the application that has the focus, falling back to the main window.
 */
using System.Linq;
using System.Windows;

namespace Tutor.Foundation.Util.Extension
{
    public static class ApplicationExtension
    {
        public static Window GetActiveWindow(this Application application)
        {
            return application.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive) ?? application.MainWindow;
        }
    }
}
