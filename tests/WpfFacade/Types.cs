// Test support only (see the project file): empty types named as PresentationFramework's.
namespace System.Windows.Controls
{
    public class TextBlock
    {
    }
}
