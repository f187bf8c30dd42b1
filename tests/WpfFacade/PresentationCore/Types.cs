// Test support only (see the project file): empty types named as PresentationCore's.
namespace System.Windows.Media.Imaging
{
    public class BitmapSource
    {
    }

    public class BitmapImage : BitmapSource
    {
    }
}

namespace System.Windows.Media
{
    public class ImageSource
    {
    }
}

namespace System.Windows
{
    public enum Visibility
    {
        Visible = 0,
        Hidden = 1,
        Collapsed = 2
    }
}

namespace System.Windows
{
    public class RoutedEventArgs
    {
    }
}

namespace System.Windows.Ink
{
    public class StrokeCollection
    {
    }

    public class DrawingAttributes
    {
    }
}
