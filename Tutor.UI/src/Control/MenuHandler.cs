/* Context menu handler of the web views; it adds no menu items of its own. */
using CefSharp;

namespace Tutor.UI.Control
{
    public class MenuHandler : IContextMenuHandler
    {
    }
}
