// Test support only (see the project file): empty types named as PresentationFramework's.
namespace System.Windows.Controls
{
    public class Grid
    {
    }

    public class TextBlock
    {
    }
}

namespace System.Windows.Shapes
{
    public class Path
    {
    }
}

namespace System.Windows
{
    /// <summary>
    /// The constructor stores nothing, so every Thickness equals the default value.
    /// </summary>
    public struct Thickness
    {
        public Thickness(double left, double top, double right, double bottom)
        {
        }
    }

    /// <summary>
    /// Members carry explicit values, so casting an int such as 6 gives Yes, while 3 gives no named
    /// member.
    /// </summary>
    public enum MessageBoxResult
    {
        None = 0,
        OK = 1,
        Cancel = 2,
        Yes = 6,
        No = 7
    }
}

namespace System.Windows.Controls
{
    public class Page
    {
    }
}

namespace System.Windows.Markup
{
    public interface IStyleConnector
    {
        void Connect(int connectionId, object target);
    }
}

namespace System.Windows.Controls
{
    public class Button
    {
    }
}

namespace System.Windows
{
    /// <summary>
    /// Current is always null and FindResource always returns null, so code that looks up
    /// application resources gets null in tests.
    /// </summary>
    public class Application
    {
        public static Application Current => null;

        public object FindResource(object resourceKey) => null;
    }
}

namespace System.Windows.Controls
{
    public class UserControl
    {
    }
}

namespace System.Windows
{
    public class SizeChangedEventArgs
    {
    }
}
